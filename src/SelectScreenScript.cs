/*
 * Runs the stage select screen, with six stages per page over five pages. Slot i on page p stands
 * for stage i + 1 + (p - 1) * 6. ShowPage redraws every slot from saved data and fills stageFlag,
 * which the touch handler reads to decide whether a tapped stage can be entered. A stage is open
 * when it is stage 1 or the previous stage's saved value is 1. The next page opens only once the
 * last stage of the current page is cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SelectScreenScript : MonoBehaviour {

	//一画面あたりのステージ数
	private static int MAX_PAGE = 5;
	/// <summary>
	/// Page p holds stages (p - 1) * 6 + 1 to p * 6, so page 2 shows stages 7 to 12.
	/// </summary>
	private static int STAGEperPAGE = 6;

	private GoogleAnalyticsManager googleAnalyticsManager;

	private int page;//現在のページ

	private int cursor;//現在のカーソル位置を示す

	/// <summary>
	/// Open or locked flag per slot of the shown page, refilled by ShowPage on every page change.
	/// </summary>
	private bool[] stageFlag;


	//ステージの枠名前パーツ
	private string stageName;

	//宝箱の名前パーツ
	private string treasureName;

	//点滅するようにする
	private int animationState;

	// ステージの上に映る数字
	private GameObject stageNumber;

	private SoundManager soundManager;
	private SaveDataManager saveDataManager;

	//キーを押したか
	private bool selectFlag;

    /// <summary>
    /// Lets OnFinishLoadInterstitialAd show the ad at most once per Start of this screen.
    /// </summary>
    private bool showInterstitialAd = true;

    // Use this for initialization
    void Start () {
        //広告表示フラグを初期化
        showInterstitialAd = true;
		stageName = "select_frame_";
		treasureName = "select_";
		stageFlag = new bool[STAGEperPAGE];
		page = 1;
		cursor = 0;
		animationState = 0;
		stageNumber = GameObject.Find ("stage_0");

		saveDataManager = SaveDataManager.Instance;

		soundManager = SoundManager.GetInstance();
		soundManager.LoadFileSound(1);

            soundManager.playBGM(soundManager.GetBgmFileName(0));

            // Since page is already 1, an offset of 0 draws page 1 through the same path used for
            // paging.
            ShowPage(0);

        // Highlights slot 0, the initial cursor position.
        GameObject.Find (stageName + 0).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/select_screen/select_selected1");

        NendUnityPlugin.AD.NendAdInterstitial.Instance.Load("YOUR_NEND_API_KEY", "YOUR_NEND_SPOT_ID");
        // The loaded handler removes itself after its first call.
        NendUnityPlugin.AD.NendAdInterstitial.Instance.AdLoaded += OnFinishLoadInterstitialAd;
        NendUnityPlugin.AD.NendAdInterstitial.Instance.AdClicked += OnClickInterstitialAd;
        
        googleAnalyticsManager = GameObject.Find("GoogleAnalyticsManager").GetComponent<GoogleAnalyticsManager>();
        // Unity's bool conversion of a component is false when it is missing or destroyed, so
        // logging is skipped then.
        if (googleAnalyticsManager)
        {
            googleAnalyticsManager.LogScreen("ステージセレクト");
        }
	}


    public void OnFinishLoadInterstitialAd(object sender, NendUnityPlugin.AD.NendAdInterstitialLoadEventArgs args)
    {
        // 広告の取得が終了した後の処理をここに記述
        if (showInterstitialAd)
        {
            NendUnityPlugin.AD.NendAdInterstitial.Instance.Show();
            showInterstitialAd = false;
        }
        // コールバックから削除
        NendUnityPlugin.AD.NendAdInterstitial.Instance.AdLoaded -= OnFinishLoadInterstitialAd;
    }

    public void OnClickInterstitialAd(object sender, NendUnityPlugin.AD.NendAdInterstitialClickEventArgs EventArgs)
    {
        if (googleAnalyticsManager)
        {
            googleAnalyticsManager.LogEvent("全画面広告クリック", "Click", "ステージセレクト", 1);
        }
    }

    public void OnLeftButton() {
        soundManager.playSE(soundManager.GetSoundFileName(0));
        // ShowPage ignores pages below 1, so on page 1 this only plays the sound.
        ShowPage (-1);
    }

    public void OnRightButton() {
        soundManager.playSE(soundManager.GetSoundFileName(0));
        // Opens the next page only if it exists and the last stage of this page is saved as 1; for
        // page 1 that is stage 6.
        if (page + 1 <= MAX_PAGE && SaveDataManager.Instance.GetData(page * STAGEperPAGE) == 1) {
            ShowPage(1);
        }
    }

	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown ("left")) {
            ShowPage (-1);
		}

		if (Input.GetKeyDown ("right")) {
			if(page + 1 <= MAX_PAGE && SaveDataManager.Instance.GetData(page * STAGEperPAGE) == 1){
                ShowPage (1);
			}
		}

		// selectFlag is set once a stage is chosen, so later touches are ignored while EnterStage
		// waits and loads.
		if(!selectFlag && Input.touches.Length > 0){
			if (Input.GetTouch (0).phase == TouchPhase.Began) {  // タッチを検知したときに実行されるメソッド
	                Vector2 worldPoint = Camera.main.ScreenToWorldPoint (Input.mousePosition);   // タップされた位置を格納
	                // A zero-length ray returns the collider lying under the point, if there is
	                // one.
	                RaycastHit2D hit = Physics2D.Raycast (worldPoint, Vector2.zero);      // タッチしたオブジェクトが存在する位置
                                                                                      // タッチしたオブジェクトが存在するなら実行
   					if (hit.collider != null) {
                            bool flag = false;
   							
   							if(hit.collider.name == "arrow_left"){
   								// Arrow taps play sound 1 only when paging in that direction is
   								// not possible; the paging itself is done by OnLeftButton and
   								// OnRightButton.
   								if (page != 1)
   								{
   								}else{
                                    soundManager.playSE(soundManager.GetSoundFileName(1));
   								}
   							}else if(hit.collider.name == "arrow_right"){
   								if(page + 1 <= MAX_PAGE && SaveDataManager.Instance.GetData(page * STAGEperPAGE) == 1){

   								}else{
                                    soundManager.playSE(soundManager.GetSoundFileName(1));
   								}
   							}else{
                                for (int i = 0; i < STAGEperPAGE; i++)
   								{
   									// Stage pictures are named select_0 to select_5. A tap on a
   									// locked slot leaves flag false, and nothing happens.
   									if (hit.collider.name == "select_" + i)
   									{
   										if (stageFlag[i])
   										{
   											cursor = i;
                                            flag = true;
                                            selectFlag = true;
                                            break;
   										}
   									}
   								}
   								if (flag) {
    								soundManager.stopBgm();
                                    soundManager.playSE(soundManager.GetSoundFileName(2));
                                    this.StartCoroutine(EnterStage());
                                }
   							}


                    }
			}
		}

	}


	//ステージ移動
	private void ChangeStage(int nextCursor) {
		// 現在のステージの点滅を止める
		AnimationStop ();
		// AnimationStop runs before this change because it clears the sprite at the current cursor
		// slot. Past the left edge, the cursor goes to slot 9 of the previous page if stage
		// STAGEperPAGE * (page - 2) + 10 is open. Past slot 9, it goes to slot 0 of the next page
		// if stage STAGEperPAGE * page + 1 is open. Otherwise it stays at the edge.
		cursor += nextCursor;
		// もし左端なら
		if (cursor < 0) {
			// 前のページがあるなら遷移
			if (page - 1 > 0){
				// 前のページの左端のステージがクリア済みかどうかで遷移
				if (GetStageState(STAGEperPAGE * (page - 2) + 10)){
					cursor = 9;
					ShowPage (-1);
				} else {
					cursor = 0;
				}
			} else {
				cursor = 0;
			}
		} else if (cursor > 9) {
			// 次のページがあるなら遷移
			if (page + 1 <= MAX_PAGE) {
				// 次のページの右端のステージがクリア済みかどうかで遷移
				if (GetStageState(STAGEperPAGE * page + 1)){
					cursor = 0;
					ShowPage (1);
				} else {
					cursor = 9;
				}
			} else {
				cursor = 9;
			}
		}
			
		// A step onto a locked slot is undone; a step onto an open slot plays sound 2.
		if (!stageFlag[cursor]) {
			cursor -= nextCursor;
		} else {
            soundManager.playSE(soundManager.GetSoundFileName(2));
		}
		
	}


    IEnumerator EnterStage()
    {
        // For example, page 2 with cursor 3 gives 4 + 6 = level 10.
        Scoring.level = (cursor + 1) + ((page - 1) * STAGEperPAGE);		//選択したステージを送る
        // Loads the stored best for this level, so in-game comparisons start from it.
        Scoring.hiscore = saveDataManager.GetHighScores(Scoring.level);
        yield return new WaitForSeconds(0.5f);
        // Yielding the AsyncOperation resumes this coroutine once the scene load finishes.
        AsyncOperation async = Application.LoadLevelAsync("FirstGUIScene");
		yield return async;
			
    }

	//ページを変更するメソッド
	private void ShowPage(int nextPage) {
		int newPage = page + nextPage;

		// Pages outside 1..MAX_PAGE are ignored, leaving page and the display unchanged.
		if (newPage <= MAX_PAGE && newPage > 0) {
			//ページの変更
			page = newPage;

			//ページ左のボタンすれすれならボタンを見えなくする
			if (page == 1) {
				GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = false;
			} else {
                GameObject.Find("arrow_left").GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/UI/StageSelect/arrow_left");
				GameObject.Find ("LeftButton").GetComponent<Button> ().interactable = true;
			}

			//右も同じ
			if(page + 1 > MAX_PAGE || SaveDataManager.Instance.GetData(page * STAGEperPAGE) != 1){
				GameObject.Find ("RightButton").GetComponent<Button> ().interactable = false;
			}else{
				GameObject.Find ("RightButton").GetComponent<Button> ().interactable = true;
			}

            GameObject.Find ("number_1").GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/UI/Number/number_"+page);

            
            for (int i = 0; i < STAGEperPAGE; i++) {
                
                NumberingScript.ResetDigit(2, "stage_" + i, 0, string.Empty);
                NumberingScript.ResetDigit(2, "highscore_" + i, 0, string.Empty);
                NumberingScript.ResetDigit(3, "highscore_" + i, 0, string.Empty);
                NumberingScript.ResetDigit(4, "highscore_" + i, 0, string.Empty);
                NumberingScript.ResetDigit(5, "highscore_" + i, 0, string.Empty);

				// On page 2, slot 0 checks stage 7, which is open once stage 6 is cleared.
				stageFlag[i] = GetStageState (i + 1 + ((page - 1) * STAGEperPAGE));

				GameObject st = GameObject.Find (treasureName + i);
				//ステージセレクトのみのための３箇所(Lock画像、Select画像、宝の画像)
				if (stageFlag [i]) {
					// Open slots show a smaller, shifted picture: the stage's treasure if it is
					// cleared, otherwise a question mark.
					st.transform.localPosition = new Vector3 (0, -0.15f, 0);
					st.transform.localScale = new Vector3 (0.4f, 0.4f, 0);

					//ステージをクリアしていたら宝の絵を表示
					if (GetStageClear (i + 1 + ((page - 1) * STAGEperPAGE))) {
						st.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/Item/treasure/treasure" + (i + 1 + ((page - 1) * STAGEperPAGE))+"_1");
					} else {
						st.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/UI/StageSelect/question");
					}

					//ステージ番号を表示する
					SetNumberStage (i);
				} else {
                    SetNumberStage(i);
					st.transform.localPosition = new Vector3 (0.05f, -0.05f);
					st.transform.localScale = new Vector3 (1, 1, 0);
					// Locked slots show the lock picture at full scale.
					st.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/UI/StageSelect/lock");
				}
            }
		}

	}

	//ステージが選択できる状態か
	private bool GetStageState(int stage){

		//一番最初のステージは常に解放する
		if (stage == 1) {
			return true;
		}

		//クリアしていたら解放する
		if (GetStageClear (stage - 1)) {
			return true;
		}

		//解放しない
		return false;
	}

	//ステージをクリアしているか
	private bool GetStageClear(int stage){
		// Only a saved value of exactly 1 counts as cleared; the 0 written for every level on
		// first run does not.
		if (saveDataManager.GetData (stage) == 1) {
			return true;
		}

		return false;
	}


	//カーソルの行数変更
	private void ChangeLine(int nextCursor) {
		int temp = cursor + nextCursor;
		if (temp < 0) {
			if (page - 1 > 0){
				// Below slot 0, this checks stage cursor + 6 + (page - 2) * 6 on the previous page
				// and lands 5 slots further on. Above slot 9, it does the mirror check on the next
				// page and lands 5 slots back.
				if (GetStageState(cursor + 5 + 1 + ((page - 2) * STAGEperPAGE))){
					AnimationStop();
					cursor = cursor + 5;
					ShowPage (-1);
				}
			}
		} else if (temp  > 9) {
			if (page + 1 <= MAX_PAGE) {
				if (GetStageState(cursor - 5 + 1 + (page * STAGEperPAGE))) {
					AnimationStop();
					cursor = cursor - 5;
					ShowPage (1);
				}
			}
		} else {
			// In-page moves go through ChangeStage, which undoes the move if the target slot is
			// locked.
			ChangeStage(nextCursor);
		}
	}

	//カーソルのオブジェクトにステージ番号の表示オブジェクトをセット
	private void SetNumberStage(int slot) {
        string slotName = stageName + slot;
        string numberstage = "stage_" + slot;

        GameObject selectableStage = GameObject.Find(slotName);
        GameObject sNumber = GameObject.Find(numberstage);

        // Slot 0 finds the template stage_0 itself. Other slots clone it on first use, parent it
        // to the slot's frame and rename its children from stage_0_i to stage_{slot}_i, so that
        // digit lookups by name reach this copy.
        if (sNumber == null)
        {
            sNumber = (GameObject)Object.Instantiate(stageNumber, selectableStage.transform.position, Quaternion.identity);
            sNumber.name = numberstage;
            sNumber.transform.parent = selectableStage.transform;
            sNumber.transform.localPosition = new Vector3(-0.34f, 0.91f, -5);
            sNumber.transform.localScale = new Vector3(1f, 1f, 1f);

            for (int i = 0; i < sNumber.transform.childCount; i++)
            {
                Transform tm = sNumber.transform.Find("stage_0_" + i);
                tm.gameObject.name = "stage_" + slot + "_" + i;
            }

        }

        // Writes the stage number, then that stage's saved high score, into the slot's digit
        // objects.
        NumberingScript.GetOneDigit(slot + 1 + ((page - 1) * STAGEperPAGE), "number_small", numberstage, numberstage+"_");

        // ハイスコアを表示してみる
        NumberingScript.GetOneDigit(saveDataManager.GetHighScores(slot + 1 + ((page - 1) * STAGEperPAGE)), "number", "highscore_" + slot, "highscore_" + slot + "_");

    }

	//アニメーションスタート
	private void SetSelected() {
        //そのスロットのオブジェクトを点滅させる
        GameObject.Find (stageName + cursor).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/UI/StageSelect/select_frame1");
		//点滅のメソッド
		CancelInvoke("AnimationStart");
		//0秒後から0.5秒間隔で繰り返し
		InvokeRepeating ("AnimationStart", 0.0f, 0.5f);
	}

	//アニメーション
	private void AnimationStart(){
		// Called every 0.5 seconds, this alternates two frame sprites on the cursor slot, so a
		// full blink cycle lasts 1 second.
		if (animationState == 0) {
			GameObject.Find (stageName + cursor).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/UI/StageSelect/select_frame1");
			animationState = 1;
		} else {
			GameObject.Find (stageName + cursor).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/UI/StageSelect/select_frame2");
			animationState = 0;
		}
	}

	//アニメーションストップ
	private void AnimationStop(){
		CancelInvoke ("AnimationStart");
		// Clears the frame sprite of whatever slot cursor points at, so it has to run before
		// cursor changes.
		GameObject.Find (stageName + cursor).GetComponent<SpriteRenderer> ().sprite = null;
	}

	//指定したステージのSelect、宝箱、ステージ番号の表示を消す
	private void ClearStageNumber(int slot){
		GameObject so = GameObject.Find ("stage_" + slot);

		if(so != null){
			// Destroy takes effect at the end of the frame, so a GameObject.Find for the same name
			// within this frame still returns the object.
			Destroy (so);
		}
	}

}
