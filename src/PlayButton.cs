/*
 * Wraps the video reward ad. Start hides the button, registers the callbacks and starts loading,
 * and OnLoad marks the video loaded and shows the button. Show plays the video when loaded;
 * otherwise it grants the continue straight away through PauseManager.OnReward. Completion,
 * cancellation and load failure clear loaded, and OnClose requests the next video and grants the
 * reward.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour
{

	private const string media = "YOUR_ADSTIR_MEDIA_ID";
	private const int spot = 1;

	private AdstirVideoReward videoReward;
	/// <summary>
	/// True from OnLoad until a complete, cancel or failure callback clears it.
	/// </summary>
	private bool loaded;
	public GameObject pauseManager;

	public void Start()
	{


		// 読み込みが完了するまで動画広告ボタンを表示しない。
		gameObject.SetActive(false);

		// ユーザーIDを設定する。
		AdstirVideoReward.SetMediaUserID("Please Set Unique User Identifier");

		// 動画リワードを初期化する。
		AdstirVideoReward.Init(media, new int[] {spot});

		    // 各ハンドラを設定する。
		AdstirVideoReward.OnLoad = OnLoad;
		AdstirVideoReward.OnFailToLoad = OnFailToLoad;
		AdstirVideoReward.OnComplete = OnComplete;
		AdstirVideoReward.OnCancel = OnCancel;
		AdstirVideoReward.OnClose = OnClose;

		// 読み込みを開始する。
		Load();
	}

	/// <summary>
	/// While a video is loaded this does nothing; otherwise it requests one and keeps the button
	/// hidden until OnLoad.
	/// </summary>
	public void Load()
	{
		
		// 動画広告を読み込む。
		if(!loaded) {
			AdstirVideoReward.Load(spot);
			gameObject.SetActive(false);
		}
	}

	public void Show()
	{
		GoogleAnalyticsManager gam = GameObject.Find ("GoogleAnalyticsManager").GetComponent<GoogleAnalyticsManager> ();

		// 読み込みが完了していれば、動画広告を再生する。
		if (loaded) {
			if(gam){
				string eventAction = "コンティニュー画面動画_Level_" + Scoring.level;
				gam.LogEvent(eventAction, "Show", "コンティニュー画面", 1);
			}
			AdstirVideoReward.Show(spot);
		} 
		else {
			// With nothing to show, the continue is granted without a video.
			pauseManager.GetComponent<PauseManager> ().OnReward ();
		}
	}

	public void OnLoad(int spot)
	{
		//ボタンを表示する。
		Debug.Log("Loaded.");
		loaded = true;
		gameObject.SetActive(true);
	}

	public void OnFailToLoad(int spot)
	{
		//動画広告の読み込みに失敗した。
		Debug.Log("Failed to load.");
		loaded = false;

	}

	public void OnComplete(int spot)
	{
		//ユーザーが動画を最後まで視聴した。
		Debug.Log("Rewarded");
		loaded = false;
	}

	public void OnCancel(int spot)
	{
		//ユーザーが動画の途中でキャンセルした。
		Debug.Log("Canceld.");
		loaded = false;
	}

	public void OnClose(int spot)
	{
		//ユーザーが動画の視聴を完了し、閉じた。
		Debug.Log("Interstitial Closed.");

		// Requests a new video only if an earlier callback has cleared loaded.
		Load();

		// The reward is granted on every close, whichever callback came before it.
		pauseManager.GetComponent<PauseManager>().OnReward ();
	}
}
