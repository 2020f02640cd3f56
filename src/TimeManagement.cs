/*
 * Counts a stage down from 180 seconds. StartTimer runs once a second and acts only while
 * GameStateScript.state is GamePlay: it subtracts a second, redraws the minutes and seconds
 * through NumberingScript, blinks the colon, and at 30 seconds or less tints the display red and
 * plays the alert. At zero it stops the music, plays the die sound, sets Dying and passes a
 * TIMESUP reason to GameStateScript. A tick in any other state cancels the repeat, so ResumeTime
 * or RestartTime must be called for ticking to start again.
 */
using UnityEngine;
using System.Collections;

public class TimeManagement : MonoBehaviour {
	private const float TIMEOVER = 180.0f;
	private const float RED_TINT_TIME = 30.0f;
	private float timeRemaining;
	private SoundManager soundManager;

	void Start () {
		
	}

	void Awake () {
		// soundManager stays null if no SoundManager has run Awake before this.
		timeRemaining = TIMEOVER;

        // First tick one second after Awake, then one tick per second.
        InvokeRepeating ("StartTimer", 1.0f, 1f);
		soundManager = SoundManager.GetInstance();
	}

	void Update () {

	}

	public float TimeRemaining {
		get{return timeRemaining;}
	}

	private void StartTimer(){
		if (GameStateScript.state == GameState.GamePlay) {
			timeRemaining--;

			//titme up
			if(timeRemaining <=0) {

				soundManager.stopBgm();
				soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Die),0);

				GameStateScript.state = GameState.Dying;
                // Cancels the repeating tick; the rest of this tick still runs, so at 0 the
                // display turns red and the alert plays.
                StopTime ();
                GameObject.Find("Hero").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Item/grave");
				GameObject.Find("GameManager").GetComponent<GameStateScript>().deathReason = GameStateScript.DeathReason.TIMESUP;
                GameObject.Find("GameManager").GetComponent<GameStateScript>().AfterGameProcess();
			}
			
			// Exactly 30 takes the red branch, so the alert starts on the tick that goes from 31
			// to 30.
			if(timeRemaining  >  RED_TINT_TIME) {
				GameObject.Find("Colon").GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
			}else {
				soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Alert),0);
				GameObject.Find("Colon").GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
                GameObject.Find("TIME").GetComponent<SpriteRenderer>().color = new Vector4(1, 0, 0, 1);
                GameObject.Find("seconds_0").GetComponent<SpriteRenderer>().color = new Vector4(1, 0, 0, 1);
				GameObject.Find("seconds_1").GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
				GameObject.Find("minute_0").GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
				GameObject.Find("minute_1").GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
			}
			
		
			// The colon is shown above and hidden half a second later by ColonAnimation, so it
			// blinks once per tick.
			if(timeRemaining > 0){
				StartCoroutine("ColonAnimation");
			}
			
			DecreaseTime ();
		} else {
			StopTime();
		}
	}

	//Made colon a sprite renderer rather than text, since modification can be added easily
	IEnumerator ColonAnimation() {
		yield return new WaitForSeconds(0.5f);
		GameObject.Find("Colon").GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,0);
	}

	public void RestartTime() {
		timeRemaining = TIMEOVER;
		InvokeRepeating("StartTimer", 1.0f, 1f);
	}

	public void ResumeTime() {

		InvokeRepeating("StartTimer", 1.0f, 1f);
	}

	private void StopTime() {
		StopCoroutine ("ColonAnimation");
		if (timeRemaining > RED_TINT_TIME) {
			GameObject.Find("Colon").GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,1);
		} else {
			GameObject.Find("Colon").GetComponent<SpriteRenderer>().color = new Vector4(1,0,0,1);
		}

		CancelInvoke("StartTimer");
	}

	private int GetMinute(int time) {
		return time / 60;
	}
	
	/// <summary>
	/// e.g. time 125 gives minute 2 and seconds 5.
	/// </summary>
	private int GetSeconds(int minute, int time) {
		return time - (minute * 60);
	}

	private void DecreaseTime() {

        // The casts truncate, so 59.5 seconds shows as 0:59.
        int timeMinute = GetMinute((int)timeRemaining);
		NumberingScript.ResetDigit (2, "minute", 1, "number");
		NumberingScript.GetOneDigit (timeMinute, "number", "MinuteObject", "minute_");
		
		int timeSeconds = GetSeconds(timeMinute, (int)timeRemaining);
		NumberingScript.ResetDigit (2, "seconds", 1, "number");
		NumberingScript.GetOneDigit (timeSeconds, "number", "SecondsObject", "seconds_");
	}

	public void  StartCountdown ()  {
		StartCoroutine("CountDown");
	}
	
	public void  setRemainingTime (float t)  {
		timeRemaining = t;
		DecreaseTime ();
	}

	public void  DecreaseRemainingTime (float t)  {
		timeRemaining = timeRemaining - t;
		DecreaseTime ();
	}

	/// <summary>
	/// Draws before each decrement, so from 180 it shows every value down to 0 and leaves
	/// timeRemaining at -1; each step waits at least one frame.
	/// </summary>
	private IEnumerator  CountDown ()  {
		
		do  {
			DecreaseTime ();
			yield return new WaitForSeconds (0.005f);
			timeRemaining--;
		}  while (timeRemaining>=0);
		
	}

}
