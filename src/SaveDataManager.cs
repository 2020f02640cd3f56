/*
 * Keeps per-level clear states in a static dictionary and persists it as one PlayerPrefs string,
 * with each level's high score stored under its own key. The lazily created singleton loads stored
 * data in its constructor, or seeds levels 1 to LevelBrick.MAX_LEVEL with 0 on first run. Callers
 * therefore go through Instance before the dictionary is filled.
 */
using System.Collections.Generic;
using UnityEngine;


public class SaveDataManager {
	/// <summary>
	/// Key of the whole clear-state string. High scores use filehighscores followed by the level
	/// number, such as treasureScores3 for level 3.
	/// </summary>
	private string filename = "Treasure";
	private string filehighscores = "treasureScores";
	//絶対に書き換えてはいけない
	private enum ArrayType {
		Float = 0,
		Int32,
		Bool,
		String,
		Vector2,
		Vector3,
		Quaternion,
		Color
	}


    private static volatile SaveDataManager _instance;

    private static object _lock;

    private static Dictionary<int, int> clearLevel;
    private static string contentFile;
    //変換クラス
    private static ConvertDictionary convertDictionary;


    private SaveDataManager() {
		convertDictionary = new ConvertDictionary();

		// Stored data counts as present only when both the clear-state string and level 1's
		// high-score key exist.
		if (PlayerPrefs.HasKey(filename) && PlayerPrefs.HasKey(filehighscores+"1")) {
			//2回目以降起動
			LoadData();
		}else{
			//ファイル作成
			clearLevel = new Dictionary<int, int>();
			FirstSaveData();
		}

	}

    // Static Constructor
    static SaveDataManager()
    {
        _lock = new object();
    }

    // Singleton Pattern
    public static SaveDataManager Instance
    {
        get
        {
            // Double-checked lock: the outer test skips locking once the instance exists, and the
            // inner test stops two threads from both constructing it.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new SaveDataManager();
                    }
                }
            }
            return _instance;
        }
    }

	//第一回目起動時
	private void FirstSaveData() {
		for (int i = 0; i < LevelBrick.MAX_LEVEL; i++) {
			clearLevel.Add(i+1, 0);
		}
		SaveData();
		// Writing 0 for level 1 creates the second key the constructor checks on later runs.
		SaveHighScores(0, 1);
	}

	//格納
	//存在する場合、もともとあった値を削除して、上書き
	private void SaveData(){
		string line = convertDictionary.GetLine(clearLevel);
		PlayerPrefs.SetString (filename, line);
	}

	//データを読み込む
	public bool LoadData(){
		clearLevel = convertDictionary.GetDict(PlayerPrefs.GetString(filename));
		return true;
	}

	//Treasureの状態を返す関数
	public int GetData(int level){

		// The Dictionary indexer throws KeyNotFoundException for a level that was never added.
		return clearLevel[level];
	}

	public int GetHighScores(int level) {
		if (PlayerPrefs.HasKey(filehighscores + level) ){
			// int.Parse throws if the stored text is not a number. A missing key is created with
			// "0", and 0 is returned.
			return int.Parse(PlayerPrefs.GetString (filehighscores+level));
		} else {
			PlayerPrefs.SetString(filehighscores+level, "0");
			return 0;
		}
	}

	/// <summary>
	/// Adds or overwrites the level, then rewrites the entire clear-state string.
	/// </summary>
	public void SetData(int level, int state){
		if (!clearLevel.ContainsKey(level)) {
			clearLevel.Add (level, state);
		} else {
			clearLevel [level] = state;
		}
		SaveData ();
	}

	public void SaveHighScores(int score, int level) {
		// Overwrites without comparing; Scoring.SetHighScore calls this only when the score beats
		// hiscore.
		PlayerPrefs.SetString (filehighscores+level, score.ToString());
	}
}
