/*
 * Sets up a full-screen ad slot through IMobileSdkAdsUnityPlugin in Awake: it assigns the three ID
 * strings, registers the slot with them, then starts the SDK for that spot ID. ShowWithDelay shows
 * the ad right away and ends without waiting.
 */
using UnityEngine;
using System.Collections;

public class iMobileAd : MonoBehaviour {

	private string IMOBILE_TEXTPOPUP_PID;
	private string IMOBILE_TEXTPOPUP_MID;
	private string IMOBILE_TEXTPOPUP_SID;

	// Use this for initialization
	void Awake () {
		IMOBILE_TEXTPOPUP_PID = "YOUR_PUBLISHER_ID";
		IMOBILE_TEXTPOPUP_MID = "YOUR_MEDIA_ID";
		IMOBILE_TEXTPOPUP_SID = "YOUR_SPOT_ID";
		
		// アドネットワーク広告枠の設定
		IMobileSdkAdsUnityPlugin.registerFullScreen(IMOBILE_TEXTPOPUP_PID, IMOBILE_TEXTPOPUP_MID, IMOBILE_TEXTPOPUP_SID);

        // SDK開始
        IMobileSdkAdsUnityPlugin.start (IMOBILE_TEXTPOPUP_SID);
    
	}

	private IEnumerator ShowWithDelay()
	{
		IMobileSdkAdsUnityPlugin.show (IMOBILE_TEXTPOPUP_SID);
		Debug.Log ("iMobile広告");
		yield break;
	}
}
