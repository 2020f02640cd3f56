/*
 * Runs one game screen's life cycle around the static state that other scripts read and set. Start
 * resets scoring, draws the score digits, loads sounds and starts the stage music, then sets
 * GamePlay. AfterGameProcess acts only when state is Clear or Dying: a clear is saved, scored and
 * followed by the hero's GoToStair; a death waits out the grave, then respawns or ends the game.
 * Both endings finish in coroutines that set timeScale to 0 and enable canvases that the scene
 * wires into the public fields.
 */
using UnityEngine;
using System.Collections;

//ゲーム画面の状態を管理する (GameManagerに付ける)
public class GameStateScript : MonoBehaviour {

	/// <summary>
	/// Static, so any script can read or change it without a reference to this component.
	/// </summary>
	public static GameState state;

	public enum DeathReason {
		ENEMY, TIMESUP
	};

	public DeathReason deathReason;

	public GameObject blackScreen;
	public GameObject joyStick;
	public GameObject askShowAdUI;
	public GameObject gameOverMenuUI;
	public GameObject reviewUI;

	private const float GRAVE_TIME = 1.5f;//墓を見せる時間 (タイマーが止まるまで)
	private const float STAIR_TIME = 4.0f;//階段まで歩く時間
	private const int STAGES_PER_BGM = 3;

	private SoundManager soundManager;

	void Start () {
		Scoring.Restart ();
		Scoring.FillLife ();
		NumberingScript.GetOneDigit (Scoring.score, "number", "ScoreObject", "number_");
		NumberingScript.GetOneDigit (Scoring.hiscore, "number_y", "HighScoreObject", "hiscore_");

		soundManager = SoundManager.GetInstance ();
		soundManager.LoadFileSound (2);
		PlayStageBgm ();

		state = GameState.GamePlay;
	}

	//ステージごとのBGM (30ステージで10曲)
	public void PlayStageBgm () {
		// Three stages share a track: levels 1 to 3 give index 0, 4 to 6 give 1, and level 7 gives
		// (7 - 1) / 3 = 2.
		soundManager.playBGM (soundManager.GetBgmFileName ((Scoring.level - 1) / STAGES_PER_BGM));
	}

	public void SetBlackscreen (bool on) {
		blackScreen.GetComponent<Canvas> ().enabled = on;
	}

	//PauseManagerからSendMessageで呼ばれる
	void NextScene (string scene) {
		// The end menus set timeScale to 0, so it is put back before loading or the next scene
		// would start frozen.
		Time.timeScale = 1;
		Application.LoadLevelAsync (scene);
	}

	//クリアか死亡の後の処理
	public void AfterGameProcess () {
		if (state == GameState.Clear) {
			soundManager.stopBgm ();
			soundManager.playSE (soundManager.GetSoundFileName ((int)SoundState.Clear));

			SaveDataManager.Instance.SetData (Scoring.level, 1);
			// Seconds left are cut to an int before scoring, so 12.9 s counts as 12 times
			// TIME_SCORE.
			int timeLeft = (int)GameObject.Find ("GUI").GetComponent<TimeManagement> ().TimeRemaining;
			Scoring.IncreaseScore (Scoring.STAGE_SCORE + Scoring.TIME_SCORE * timeLeft, true);
			Scoring.SetHighScore ();

			GameObject.Find ("Hero").GetComponent<PlayerScript> ().GoToStair ();
			StartCoroutine ("AfterClear");
		} else if (state == GameState.Dying) {
			StartCoroutine ("AfterDeath");
		}
	}

	IEnumerator AfterClear () {
		yield return new WaitForSeconds (STAIR_TIME);
		SetBlackscreen (true);
		Time.timeScale = 0;
		gameOverMenuUI.GetComponent<Canvas> ().enabled = true;
		reviewUI.GetComponent<Canvas> ().enabled = true;
	}

	IEnumerator AfterDeath () {
		yield return new WaitForSeconds (GRAVE_TIME);
		// With lives left the hero respawns and play resumes after the grave; at zero a life is
		// still taken before the end screens.
		if (Scoring.lives > 0) {
			Scoring.DecreaseLife ();
			GameObject.Find ("Hero").GetComponent<PlayerScript> ().Respawn ();
			PlayStageBgm ();
			state = GameState.GamePlay;
			yield break;
		}

		Scoring.DecreaseLife ();
		joyStick.GetComponent<Canvas> ().enabled = false;
		SetBlackscreen (true);
		Time.timeScale = 0;
		if (deathReason == DeathReason.ENEMY) {
			//動画を見てコンティニューするか
			askShowAdUI.GetComponent<Canvas> ().enabled = true;
		} else {
			//時間切れはコンティニューできない
			gameOverMenuUI.GetComponent<Canvas> ().enabled = true;
		}
	}
}
