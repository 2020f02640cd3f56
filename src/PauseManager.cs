/*
 * Drives the pause menu, the continue-after-game-over choices, the reward outcome and the review
 * prompt by changing the shared static GameStateScript.state, Time.timeScale and which Canvas
 * components are enabled. Pausing and resuming switch between GamePlay and Puase. Leaving the
 * scene first sets SceneTransisioning, so repeated presses return early, then saves the high score
 * and waits in a coroutine before asking the game manager to load the next scene. OnShowAdYes
 * hands off to PlayButton, which calls back into OnReward after the video closes, or at once when
 * no video is loaded.
 */
using UnityEngine;
using System.Collections;
using NendUnityPlugin.AD;

public class PauseManager : MonoBehaviour
{

	/*
	 * 指定シーンで一時停止
	 */
	public GameObject gameManager;
	public GameObject blackScreen;
	public GameObject joyStick;
	public GameObject pauseMenuUI;
	public GameObject askShowAdUI;
	public GameObject gameOverMenuUI;
	public GameObject adstirMovieAd;
	public GameObject blackScreenStick;
	public GameObject reviewUI;

	/// <summary>
	/// Assigned in Start and opened only by OnReviewYes.
	/// </summary>
	private string reviewURL;
	SoundManager soundManager;

	void Start(){

		soundManager = SoundManager.GetInstance ();

		reviewURL = "https://play.google.com/store/apps/details?id=jp.meldano.kosotto&hl=ja";
	
	}

	public void OnPause ()
	{
	

		// The same button toggles: it pauses from GamePlay and resumes from Puase. In any other
		// state, such as Clear or GameOver, nothing changes.
		if (GameStateScript.state == GameState.GamePlay) {

			GameStateScript.state = GameState.Puase;
			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

			// A time scale of 0 stops Time.deltaTime-based movement and WaitForSeconds coroutines
			// until resume sets it back to 1.
			Time.timeScale = 0;
			gameManager.GetComponent<GameStateScript>().SetBlackscreen (true);
			pauseMenuUI.GetComponent<Canvas>().enabled = true;

		} else if (GameStateScript.state == GameState.Puase && GameStateScript.state != GameState.SceneTransisioning) {

			GameStateScript.state = GameState.GamePlay;

			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

			Time.timeScale = 1;
			gameManager.GetComponent<GameStateScript>().SetBlackscreen (false);
			// Resuming turns the joystick canvas on, while pausing leaves it as it was.
			joyStick.GetComponent<Canvas>().enabled = true;
			pauseMenuUI.GetComponent<Canvas>().enabled = false;

		}
	}

	public void OnBacktoTitle ()
	{

		// Once a transition has started, later presses are ignored, so the high score is saved and
		// the scene change starts only once.
		if (GameStateScript.state == GameState.SceneTransisioning) {
			return;
		}

		soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

		GameStateScript.state = GameState.SceneTransisioning;
		Scoring.SetHighScore ();

		// The coroutine is started by name so the target scene can be passed as its string
		// argument.
		StartCoroutine ("SceneTrans", "FirstScene");
	}

	public void OnGameOverResume(){
		
		
		if (GameStateScript.state == GameState.SceneTransisioning) {
			return;
		}
		
		soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);
		
		GameStateScript.state = GameState.SceneTransisioning;
		Scoring.SetHighScore ();
		
		StartCoroutine ("SceneTrans", "FirstGUIScene");
		
		
	}

	public void OnShowAdYes()
	{
		GoogleAnalyticsManager gam = GameObject.Find ("GoogleAnalyticsManager").GetComponent<GoogleAnalyticsManager> ();
		if(gam){
			// The action string carries the current level, e.g. level 3 gives an action ending in
			// "_Level_3".
			string eventAction = "コンティニュー画面動画_Level_" + Scoring.level;
			gam.LogEvent(eventAction, "Click", "コンティニュー画面", 1);
		}

		soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

		adstirMovieAd.GetComponent<PlayButton> ().Show ();
	}
	public void OnShowAdNo()
	{

		soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

		// Declining shows an interstitial and swaps the ask-ad canvas for the game-over menu. No
		// continue is granted.
		NendAdInterstitial.Instance.Show ();
		askShowAdUI.GetComponent<Canvas>().enabled = false;
		gameOverMenuUI.GetComponent<Canvas>().enabled = true;
	}

	/// <summary>
	/// Grants the continue. It restores the hero's standing sprite for its last direction,
	/// re-enables the stick and clears the ad prompt and black screen. It then unfreezes time,
	/// returns to GamePlay, sends Invincible to the hero and restarts the stage music.
	/// </summary>
	public void OnReward(){
		GameObject player = GameObject.Find ("Hero");
		// Each case loads the first frame of that direction's walk set. NoneInput reaches default
		// and keeps the current sprite.
		switch(player.GetComponent<PlayerScript>().playerDirectionState){
		case PlayerScript.InputState.InputDown:
			player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/chara1_1");
			break;
		case PlayerScript.InputState.InputLeft:
			player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/chara1_10");
			break;
		case PlayerScript.InputState.InputRight:
			player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/chara1_7");
			break;
		case PlayerScript.InputState.InputUp:
			player.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/chara1_4");
			break;
		default:
			
			break;
			
		}
		GameObject.Find ("MobileSingleStickControl(UI)").GetComponent<Canvas> ().enabled = true;

		GameObject.Find ("AskShowAdUI").GetComponent<Canvas> ().enabled = false;
		gameManager.GetComponent<GameStateScript> ().SetBlackscreen(false);
		// Time must run again here; Invincible's blink window is measured with Time.time.
		Time.timeScale = 1;
		GameStateScript.state = GameState.GamePlay;
		player.SendMessage ("Invincible");
		GameObject.Find ("GameManager").GetComponent<GameStateScript>().PlayStageBgm();

	}

	public void OnReviewYes(){
		soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

		// Both review answers close the prompt, clear the black screen and restore time scale.
		// Only Yes opens the store page first.
		Application.OpenURL(reviewURL);
		reviewUI.GetComponent<Canvas>().enabled = false;
		gameManager.GetComponent<GameStateScript>().SetBlackscreen (false);
		Time.timeScale = 1;
	}

	public void OnReviewNo(){
		soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Select), 0.0f);

		reviewUI.GetComponent<Canvas> ().enabled = false;
		gameManager.GetComponent<GameStateScript>().SetBlackscreen (false);
		Time.timeScale = 1;
	}

	/// <summary>
	/// Waits targetFrameRate/2 frames, e.g. 30 frames at a target of 60, before asking
	/// GameStateScript to load the named scene. Frames keep coming even when timeScale is 0. A
	/// target of zero or below makes the loop run no times, so the request is sent at once.
	/// </summary>
	IEnumerator SceneTrans (string scene)
	{
		for (int i = 0; i < Application.targetFrameRate/2; i++){
			yield return null;
		}
		gameManager.GetComponent<GameStateScript> ().SendMessage ("NextScene", scene);
	}
}
