/*
 * Static helpers that show or hide the HUD icons by finding them by name and flipping their
 * SpriteRenderer, so the shown lives and key live only in those enabled flags.
 */
using UnityEngine;

//ゲーム画面のGUI (ライフと鍵のアイコン)
//アイコンはGUIの下にあり、SpriteRendererで表示・非表示を切り替える
public class GameGUIScript : MonoBehaviour {
	private const string LIFE_ICON = "life_";
	private const string KEY_ICON = "key_icon";

	//index番目のライフを表示
	public static void IncreaseHeart(int index) {
		GameObject.Find(LIFE_ICON + index).GetComponent<SpriteRenderer>().enabled = true;
	}

	//最後に表示されているライフを消す。消せたらtrue
	public static bool DecreaseHeart() {
		SpriteRenderer last = null;
		// Probes life_0, life_1 and so on until a name is missing, keeping the highest-numbered
		// shown icon; with life_0 and life_1 shown, life_1 is hidden.
		for (int i = 0; GameObject.Find(LIFE_ICON + i) != null; i++) {
			SpriteRenderer icon = GameObject.Find(LIFE_ICON + i).GetComponent<SpriteRenderer>();
			if (icon.enabled) {
				last = icon;
			}
		}
		if (last == null) {
			return false;
		}
		last.enabled = false;
		return true;
	}

	//鍵を取ったアイコンを表示
	public static void GetKey() {
		GameObject.Find(KEY_ICON).GetComponent<SpriteRenderer>().enabled = true;
	}
}
