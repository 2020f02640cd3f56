/*
 * Keeps one SoundManager alive across scenes, registers effect and music clips by file name for
 * each scene, loads each clip from Resources on its first play, and plays effects on one
 * AudioSource and music on a looping one. LoadFileSound(scene) has to run before playSE or
 * playBGM: it picks that scene's name lists and counts, then registers each new name under an
 * "SE/" or "bgm/" resource path. Callers turn SoundState values into names through
 * GetSoundFileName. playBGM fades the current track out and the new one in, using coroutines
 * started and stopped by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum UISound
{
	/// <summary>
	/// Start and Stage both equal 0, so the two names give the same value.
	/// </summary>
	Start = 0, Stage = 0, Select = 2
}

public enum BgmState
{
	MainScreen = 0, SelectScreen = 0
}

/// <summary>
/// Each value is an index into the scene-2 list in GetSoundFile, e.g. Die = 1 gives hikari_4_SE_die
/// and Alert = 12 gives hikari_4_SE_alert; SUM equals that list's 13 entries.
/// </summary>
public enum SoundState
{
	Clear = 0,
	Die = 1,
	FootLeft = 2,
	FootRight = 3,
	GetKey = 4,
	GetTreasure = 5,
	Heart = 6,
	Wall = 7,
	Treasure = 8,
	Score = 9,
	Pyun = 10,
	Select = 11,
	Alert = 12,
	SUM = 13
};

public class SoundManager : MonoBehaviour {
    //================public
	public AudioSource seAudioSource;
	public AudioSource bgmAudioSource;
    //================private
	static int fileTotal;
	static int filebgmtotal;
    public float volume = 1.0f;
    static string[] soundName;
    static string[] soundFileName;
    static string[] bgmFileName;
    /// <summary>
    /// Keyed by file name and never cleared, so names registered for earlier scenes stay playable
    /// after another scene is loaded.
    /// </summary>
    private Dictionary<string, AudioClipInfo> audioClips = new Dictionary<string,AudioClipInfo>();

    /// オーディオクリップ＆再生アドレスを保持するクラス
    private class AudioClipInfo
    {
        /// <summary>
        /// Null until the first play, then reused.
        /// </summary>
        public AudioClip clip;                  // AudioClip
        public string resourceName;             // 再生アドレス
        public AudioClipInfo(string resourceName)   // コンストラクタ
        {
            this.resourceName = resourceName;
        }
    }
    
    /// オーディオクリップ準備（インスタンスを作るだけ）
	void Start () {
		// Any effects source set in the Inspector is replaced by a new component, while a music
		// source set there is kept.
		seAudioSource = gameObject.AddComponent<AudioSource> ();
		if (!bgmAudioSource) {
			SetBgmSound ();
		}
	}

    //====================シングルトンを利用する
	private static SoundManager instance = null;
	
	void Awake()
	{
		// The first instance survives scene loads; later copies destroy their own game object, so
		// GetInstance keeps returning the first.
		if( instance == null )
		{
			instance = this;
			DontDestroyOnLoad(this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
	}
	
	public static SoundManager GetInstance()
	{
		return instance;
	}

	void SetBgmSound(){
		bgmAudioSource = gameObject.AddComponent<AudioSource> ();
		bgmAudioSource.loop = true;
	}

    /// オーディオクリップを再生する
	//===============SE======================
    //>>>>>>>>>>>>>>通常（１）引数：名前
    //>>>>>>>>>>>>>>ラグ（２）引数：名前＆時間
    //================================================
    public bool playSE(string name, float delay = 0,AudioSource newSource = null)
    {
        // 初めて再生する時は、利用者が明示的にロードしなくても、自動的にロードを開始する


        // 登録されていなければ再生しない
        if (audioClips.ContainsKey(name) == false)
        {
            Debug.Log("not register");
            return false;
        }
        AudioClipInfo info = audioClips[name];
        // ロードしていなければロードする
        if (info.clip == null)
        {
            // A missing or non-AudioClip resource leaves clip null, and the load is tried again on
            // the next call.
            info.clip = Resources.Load(info.resourceName) as AudioClip;
        }

        // A positive delay plays on seAudioSource later and ignores newSource; e.g. delay 0.5
        // plays after half a second.
        if (delay > 0)
        {
            StartCoroutine(playWithDelay(info, delay));
        }
        else if (newSource == null)
        {
            seAudioSource.PlayOneShot(info.clip);
        }
        else
        {
            newSource.volume = volume;
            newSource.PlayOneShot(info.clip);
        }


        return true;
    }
	/// <summary>SE再生遅延コルーチン</summary>
	private IEnumerator playWithDelay(AudioClipInfo info, float delay)
	{
		yield return new WaitForSeconds(delay);
		seAudioSource.PlayOneShot(info.clip);
	}

	/// オーディオクリップを止める
	public void stopSE(AudioSource newSource = null)
	{
		if (newSource == null) {
			Debug.Log ("Pause Se");
			seAudioSource.Stop ();
		} else {
			newSource.Stop();
		}
	}
	
	/// bgmクリップを再生
	public bool playBGM(string name)
	{

        if (!bgmAudioSource)
        {
            SetBgmSound();
        }
        // The fade-out starts before the name check, so even an unregistered name stops the
        // current track.
        if (bgmAudioSource.isPlaying)
        {
            StartCoroutine("FadeOutInStop");
        }


        // 登録されていなければ再生しない
        if (audioClips.ContainsKey(name) == false)
		{
		    Debug.Log("not register");
		    return false;
		}
		AudioClipInfo info = audioClips[name];
		// ロードしていなければロードする
		if (info.clip == null)
		{
			info.clip = Resources.Load(info.resourceName) as AudioClip;
		}
        bgmAudioSource.volume = volume;
		bgmAudioSource.clip = info.clip;
		// FadeOutInPlay waits 0.1 s and then stops FadeOutInStop, so its pending Stop at 0.25 s
		// does not cut off the new track.
		StartCoroutine ("FadeOutInPlay");
		
		return true;
	}

	private IEnumerator FadeOutInStop(){
		bgmAudioSource.volume = 0.5f;
		yield return new WaitForSeconds(0.25f);
		bgmAudioSource.Stop ();
	}

	private IEnumerator FadeOutInPlay(){
		yield return new WaitForSeconds (0.1f);
		StopCoroutine ("FadeOutInStop");
		// Starts silent and rises by 0.1 every 0.1 s, reaching 1.0 after ten steps, about one
		// second.
		bgmAudioSource.volume = 0.0f;
		bgmAudioSource.Play();

		for (int i = 0; i < 10; i++) {
			bgmAudioSource.volume+= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Halves the volume and stops the track after 0.25 s; returns true in every case.
	/// </summary>
	public bool stopBgm(){
		StartCoroutine ("FadeOutInStop");
		return true;
	}

	//=================それぞれファイルネームを読み込む=========

	public string GetSoundFileName(int index){
		 // Indexes the list from the last LoadFileSound call; an index past its end, or no load
		 // yet, throws.
		 return soundFileName [index];
	}
	
	public string GetBgmFileName(int index){
		return bgmFileName [index];
    }


    //FileLoad

    public void LoadFileSound(int scene){

        //削除
        if (soundFileName != null)
        {
            soundFileName = null;
        }

        if (bgmFileName != null)
        {
            bgmFileName = null;
        }


        //取得
        bgmFileName = GetBgmFile(scene);
        soundFileName = GetSoundFile(scene);


  
        //===========ここからLoadFile======================
        for (int i = 0; i <filebgmtotal; i++)
        {
            // Names already registered are skipped, so hikari_4_BGM_title, listed for scenes 0 and
            // 3, keeps its loaded clip.
            if (audioClips.ContainsKey(bgmFileName[i]) == false)
            {
                audioClips.Add(bgmFileName[i], new AudioClipInfo("bgm/" + bgmFileName[i]));
            }
        }


        for (int i = 0; i < fileTotal; i++)
        {
            if (audioClips.ContainsKey(soundFileName[i]) == false)
            {
                audioClips.Add(soundFileName[i], new AudioClipInfo("SE/" + soundFileName[i]));
            }
        }


    }

    //================================SE=
    string[] GetSoundFile(int scene){
		string[] t=null;
		// Only scenes 0 to 3 are handled; any other value returns null and leaves fileTotal as the
		// previous call set it.
		switch(scene){
		case 0:
			fileTotal=1;
			t=new string[]{"hikari_4_SE_start"};
			break;
		case 1:
			fileTotal=3;
			t=new string[]{"hikari_4_SE_select_1","hikari_4_SE_select_2","hikari_4_SE_stageselect"};
			break;
		case 2:
			fileTotal=13;
			// Order must match SoundState, since callers pass its values as indexes.
			t=new string[]{"hikari_4_SE_clear","hikari_4_SE_die","hikari_4_SE_foot1","hikari_4_SE_foot2","hikari_4_SE_key","hikari_4_SE_takaraclose","hikari_4_SE_heart","hikari_4_SE_wall","hikari_4_SE_takaraopen",
				"hikari_4_SE_score","hikari_4_SE_pyun","hikari_4_SE_select_1","hikari_4_SE_alert"};
			break;
		case 3:
			fileTotal=3;
			t=new string[]{"hikari_4_SE_foot1","hikari_4_SE_foot2","hikari_4_SE_takaraopen"};
            break;
        }
        return t;
	}

	//================================BGM=
	string[] GetBgmFile(int scene){
		string[] t=null;
		switch(scene){
		case 0:
			filebgmtotal=1;
			t =new string[]{"hikari_4_BGM_title"};
			break;
		case 1:
			filebgmtotal=1;
			t =new string[]{"hikari_4_BGM_stageselect"};
			break;
		case 2:
			t = new string[]{ "hikari_4_BGM_stage_1","hikari_4_BGM_stage_2","hikari_4_BGM_stage_3","hikari_4_BGM_stage_4","hikari_4_BGM_stage_5",
				"hikari_4_BGM_stage_6","hikari_4_BGM_stage_7","hikari_4_BGM_stage_8","hikari_4_BGM_stage_9","hikari_4_BGM_stage_10"};
			filebgmtotal = 10;
			break;
		case 3:
			t=new string[]{"hikari_4_BGM_title"};
            filebgmtotal = 1;
			break;
		}
		
		return t;
	}

	/// <summary>
	/// Destroys both sources and this object, then calls Application.Quit.
	/// </summary>
	private void OnApplicationQuit(){
		DestroyAllObject ();
	}
	
	private void DestroyAllObject(){
		DestroyObject (seAudioSource);
		DestroyObject (bgmAudioSource);
		DestroyObject (this.gameObject);
		Application.Quit ();
	}

}
