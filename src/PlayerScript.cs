/*
 * Moves the hero on a tile grid. Each frame Update checks whether the hero is near a tile pivot
 * and which neighbouring tiles hold Brick colliders, turns the stick into one of four directions
 * and moves while the game state allows. A turn onto the other axis is accepted only near a pivot,
 * so the hero changes lanes only when aligned; until then it keeps its current direction. Triggers
 * handle keys, treasure, hearts and walls, and coroutines run the scripted walk to the stair and
 * the blinking after a continue.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerScript : MonoBehaviour {

	//初期化処理
	void Start () {
		soundManager = SoundManager.GetInstance ();
		state = (int)PlayerState.Spawn;
		// Respawn puts the hero back at this position.
		spawnPosition = this.transform.position;

		keyFlag = true;

	}

	/// <summary>
	/// Seconds of blinking invincibility that start at the first stick input after a continue.
	/// </summary>
	private const float INVINCIBLE_DURATION = 0.5f;//無敵の時間
	private const float tap_deray = 1.5f;//0.1 //タップ時間


	private bool invincible;//無敵状態

	/// <summary>
	/// move divides meshXLength in the Translate calls, so a smaller value is faster. 0.38 gives
	/// about 1.3 times the speed of 0.5.
	/// </summary>
	private float normalMoveSpeed = 0.5f;
	private int deray_animaNormal = 3;
	
	private float highMoveSpeed = 0.38f;
	private int deray_animaHigh = 2;


	private float move = 0.5f;
	private float fov = 5.0f;

	public Vector3 spawnPosition;
	private AudioSource playerAudio;//効果音
	/// <summary>
	/// The cursor cycles 0,1,0,2 through each three-sprite set, so the standing frame alternates
	/// with the two stepping frames. Values 1 and 2 also choose the left and right footstep sounds.
	/// </summary>
	private int[] animationOrder = new int[]{0, 1, 0 , 2};
	private int animationCursor;
	private int deray_anima_max = 3;
	SoundManager soundManager;
	private bool keyFlag;//鍵を拾った時のフラグ

	/// <summary>
	/// Compared against |x| + |y| of the stick; smaller totals count as no input.
	/// </summary>
	public double nonInputRange = 0.05;

    //壁との判定
    private float tileWidth = 0.8f;

    /// <summary>
    /// Positions within 0.03 of a multiple of tileWidth count as on a pivot.
    /// </summary>
    private float pivotWidth = 0.03f;    

    private bool onPivotPoint_x = true;    
    private bool onPivotPoint_y = true;    

    private bool onWall_Left = true;
    private bool onWall_Right = true;
    private bool onWall_Up = true;
    private bool onWall_Down = true;

	private int state;

	protected static string[] animationStringDown = new string[]{
		"chara1_1",
		"chara1_2",
		"chara1_3"
	};//正面のスプライト

	protected static string[] animationStringUp = new string[]{
		"chara1_4",
		"chara1_5",
		"chara1_6"
	};//背面のスプライト

	protected static string[] animationStringLeft = new string[]{
		"chara1_10",
		"chara1_11",
		"chara1_12"
	};//左向きのスプライト

	protected static string[] animationStringRight = new string[]{
		"chara1_7",
		"chara1_8",
		"chara1_9"
	};//右向きのスプライト

	enum PlayerState{
		Spawn,//スポーン地点からのスタート
		Play,//プレイ中
		
		GetKey = 1,//鍵を拾う
	};


	//スティック入力状態
	public enum InputState{
		NoneInput,
		InputRight,
		InputLeft,
		InputUp,
		InputDown
	};

	//顔の向き
	public enum PlayerDirectionState{
		Left,
		Right,
		Up,
		Down
	};

	/// <summary>
	/// Last direction moved, kept while idle, so the hero stops facing the same way.
	/// PauseManager.OnReward reads it.
	/// </summary>
	public InputState playerDirectionState = InputState.InputDown;

	int deray_anima = 0;

	private int input_x;
	private int input_y;

	private float stick_x;
	private float stick_y;

	//最終ステートを保存する変数
	private InputState inputState;

	//各フレーム処理
	void Update () {

        //壁判定のアップデート
        CheckPivotPoint();
        CheckOnWall();

		//スティックの情報取得
		if (GameStateScript.state == GameState.GamePlay) {
			stick_x = CrossPlatformInputManager.GetAxisRaw ("Horizontal");
			stick_y = CrossPlatformInputManager.GetAxisRaw ("Vertical");
		} else {
			// Outside GamePlay the stick reads as zero, which yields NoneInput below.
			stick_x = 0;
			stick_y = 0;
		}
	
		//入力状態を返す
		if (Mathf.Abs (stick_x) + Mathf.Abs (stick_y) < nonInputRange) {
			inputState = InputState.NoneInput;
		} else {
            // The larger axis wins; equal magnitudes go to the vertical branch.
            if (Mathf.Abs(stick_x) > Mathf.Abs(stick_y))
            {                
                if (stick_x > 0)
                {
                    // Horizontal input while off a y pivot keeps the current direction, so a
                    // vertical walk goes on until the hero is aligned and can turn.
                    if (onPivotPoint_y == false)
                    {
                        inputState = playerDirectionState;                        
                    }
                    else
                    {
                        inputState = InputState.InputRight;
                    }                    
                }
                else
                {
                    if (onPivotPoint_y == false)
                    {
                        inputState = playerDirectionState;
                    }
                    else
                    {
                        inputState = InputState.InputLeft;
                    }
                }

            }
            else
            {                
                if (stick_y > 0)
                {
                    if (onPivotPoint_x == false)
                    {
                        inputState = playerDirectionState;
                    }
                    else
                    {
                        inputState = InputState.InputUp;
                    }
                }
                else
                {
                    if (onPivotPoint_x == false)
                    {
                        inputState = playerDirectionState;
                    }
                    else
                    {
                        inputState = InputState.InputDown;
                    }
                }
            }
        }

			//移動 
		if (GameStateScript.state != GameState.Clear && GameStateScript.state != GameState.Dying && GameStateScript.state != GameState.GameOver) {

			switch (inputState) {
			case InputState.NoneInput:
				//NoneInputはplayerDirectionStateのままにして、立ち止まる。
				break;

			case InputState.InputRight:

				MoveRight ();
				break;

			case InputState.InputLeft:

				MoveLeft ();
				break;

			case InputState.InputUp:

				MoveUp ();
			
				break;

			case InputState.InputDown:

				MoveDown ();
				break;

			}
		}
	}

    //プレイヤーの位置から、今、タイルのピボットポイントに乗っているか判定
    void CheckPivotPoint()
    {
        //ピボットポイントを調べて、x、yで場合分けしている
        float tileLocationX = Mathf.Abs(this.transform.position.x) % tileWidth;
        float tileLocationY = Mathf.Abs(this.transform.position.y) % tileWidth;

        if (tileLocationX < pivotWidth || tileLocationX > tileWidth - pivotWidth)
        {
            onPivotPoint_x = true;            
        }
        else
        {
            onPivotPoint_x = false;
        }

        if (tileLocationY < pivotWidth || tileLocationY > tileWidth - pivotWidth)
        {
            onPivotPoint_y = true;
        }
        else
        {
            onPivotPoint_y = false;
        }
    }

    /// <summary>
    /// Tests one point a full tile width away in each direction against the Brick layer.
    /// </summary>
    void CheckOnWall()
    {
		//Brickレイヤーと判定する

		if (Physics2D.OverlapPoint (
			new Vector2 (this.transform.position.x + tileWidth, this.transform.position.y)
			, (1 << LayerMask.NameToLayer ("Brick")))) {
			onWall_Right = true;
		} else {
			onWall_Right = false;
		}

		if (Physics2D.OverlapPoint (
			new Vector2 (this.transform.position.x - tileWidth, this.transform.position.y)
			, (1 << LayerMask.NameToLayer ("Brick")))) {
			onWall_Left = true;
		} else {
			onWall_Left = false;
		}

		if (Physics2D.OverlapPoint (
			new Vector2 (this.transform.position.x, this.transform.position.y + tileWidth)
			, (1 << LayerMask.NameToLayer ("Brick")))) {
			onWall_Up = true;
		} else {
			onWall_Up = false;
		}

		if (Physics2D.OverlapPoint (
			new Vector2 (this.transform.position.x, this.transform.position.y - tileWidth)
			, (1 << LayerMask.NameToLayer ("Brick")))) {
			onWall_Down = true;
		} else {
			onWall_Down = false;
		}

    }

	//スプライト変化
	void ChangeSprite (string sprite){
		

		// Only one call in deray_anima_max + 1 swaps the sprite: with a max of 3 the counter runs
		// 0 to 3, so the frame changes every fourth frame of walking.
		if(deray_anima == 0){
		    
			// The footstep uses the cursor before it advances, so the sound matches the frame just
			// loaded.
			FootSoundPlay ();//足音のエフェクトを流す
			
			this.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/" + sprite);

			//アニメーションの順番カーソルを進める。
			animationCursor++;
		
			// Wraps to 0 after the cursor's last index, 3.
			if(animationCursor > animationOrder.Length - 1){
				animationCursor = 0;
			}

				
		}
		deray_anima++;
			
		if(deray_anima > deray_anima_max){
			deray_anima = 0;
		}
	}

	void FootSoundPlay(){
		// The standing frame (value 0) plays no footstep.
		if(animationOrder[animationCursor] == 1){
			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.FootLeft), 0.0f);
		}else if(animationOrder[animationCursor] == 2){
			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.FootRight), 0.0f);
		}
	}

	//キー入手を防ぐ
	IEnumerator ReleaseKey(){
		// While keyFlag is false the Move methods skip ChangeSprite; this restores it after 0.1
		// seconds.
		yield return new WaitForSeconds(0.1f);
		keyFlag = true;
	}

	//当たり判定
	void OnTriggerEnter2D(Collider2D other){

		//かぎ拾う
		if (other.tag == "key") {
			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.GetKey), 0.0f);
			Destroy (other.gameObject);

			GameObject[] keys;
			// Destroy takes effect at the end of the frame, so the key just touched is still found
			// here. Fewer than two means it was the last one.
			keys = GameObject.FindGameObjectsWithTag ("key");
			if (keys.Length < 2) {
				state = (int)PlayerState.GetKey;

				Scoring.GetKey ();
			}

		} 
		    
		//宝箱開ける
		if (other.tag == "treasure") {
			GameObject[] keys;
			keys = GameObject.FindGameObjectsWithTag ("key");
			// With every key gone the stage clears; otherwise only a sound plays.
			if (keys.Length < 1) {
				GameStateScript.state = GameState.Clear;
				GameObject.Find ("GameManager").GetComponent<GameStateScript> ().AfterGameProcess ();
			} else {
				soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.GetTreasure), 0.0f);
			}
		} 

		if (other.tag == "heart") {

			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Heart), 0.0f);

			Destroy (other.gameObject);
			Scoring.IncreaseLife();
		}

		if (other.tag == "Wall") {

			soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Wall), 0.0f);
			
		}
       

	}

	public void GoToStair(){
		GameObject stair = GameObject.Find ("stair");

		float delX = stair.transform.position.x - this.transform.position.x;
		float delY = stair.transform.position.y - this.transform.position.y;

		Vector2 distance = new Vector2 (delX, delY);

		// Started by name so the offset to the stair can be passed as its argument.
		StartCoroutine ("SetPlayerDirection", distance);
	

	}

	/// <summary>
	/// Chooses one axis from the offset, checking x first, and only if it exceeds half of the
	/// matching MeshManager length. It then steps 0.1 units every 0.25 seconds until targetXY drops
	/// below zero, i.e. about targetXY / 0.1 steps plus one.
	/// </summary>
	IEnumerator SetPlayerDirection(Vector2 distance){

		float moveX = 0.0f;
		float moveY = 0.0f;

		float targetXY = 0.0f;

		string[] directionSprite = null;

		

		//向きを決める
		if (distance [0] > MeshManager.meshXLength/2) {
			moveX = 0.1f;
			targetXY = distance[0];
			directionSprite = animationStringRight;

		} else if (distance [0] < -MeshManager.meshXLength/2) {
			moveX = -0.1f;
			targetXY = distance[0] * -1;
			directionSprite = animationStringLeft;
		} else if (distance [1] > MeshManager.meshYLength/2) { 
			moveY = 0.1f;
			targetXY = distance[1];
			directionSprite = animationStringUp;
		} else if (distance [1] < -MeshManager.meshYLength/2) {
			moveY = -0.1f;
			targetXY = distance[1] * -1;
			directionSprite = animationStringDown;
		} 


		do {
			this.transform.Translate (moveX, moveY , 0.0f);
			yield return new WaitForSeconds(0.25f);
			targetXY -= 0.1f;
			// Zeroing the counter makes every step swap the sprite and play a footstep.
			deray_anima = 0;
			ChangeSprite (directionSprite [animationOrder [animationCursor]]);

		} while(targetXY >= 0.0f);


	}

	public void Respawn(){
		state = (int)PlayerState.Spawn;
		this.transform.position = spawnPosition;
		// The sprite changes here only if the animation counter happens to be at 0.
		ChangeSprite (animationStringDown [0]);

		GameObject.Find ("GUI").GetComponent<TimeManagement>().RestartTime();

	}
		
	
	private void MoveRight(){
		if (playerDirectionState != InputState.InputRight) {
			// A turn loads the new direction's sprite at once instead of waiting for
			// ChangeSprite's frame delay.
			this.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/Hero/" + animationStringRight [animationOrder [animationCursor]]);
		}
		
		playerDirectionState = InputState.InputRight;

		// Moves when no brick lies one tile to the right, or while off an x pivot, so a wall stops
		// the hero only once it is aligned with the grid. The speed is meshXLength / move per
		// second, e.g. twice meshXLength at 0.5.
		if (onWall_Right == false || onPivotPoint_x == false) {
			this.transform.Translate (((MeshManager.meshXLength / move) * Time.deltaTime), 0, 0);
		}
		
		if (keyFlag) {
			ChangeSprite (animationStringRight [animationOrder [animationCursor]]);
		}
	}
	
	
	private void MoveLeft(){
		if (playerDirectionState != InputState.InputLeft) {
			this.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/Hero/" + animationStringLeft [animationOrder [animationCursor]]);
		}
		
		playerDirectionState = InputState.InputLeft;

		
		// Same wall and pivot rule as MoveRight, mirrored to the left.
		if (onWall_Left == false || onPivotPoint_x == false) {
			this.transform.Translate (((-MeshManager.meshXLength / move) * Time.deltaTime), 0, 0);
		}
		
		if (keyFlag) {
			ChangeSprite (animationStringLeft [animationOrder [animationCursor]]);
		}
	}


	
	private void MoveUp(){
		if (playerDirectionState != InputState.InputUp) {
			this.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/Hero/" + animationStringUp [animationOrder [animationCursor]]);
		}
		
		playerDirectionState = InputState.InputUp;

		// Vertical moves are checked against the y pivot and the up and down probes.
		if (onWall_Up == false || onPivotPoint_y == false) {
			this.transform.Translate (0, ((MeshManager.meshXLength) / move) * Time.deltaTime, 0);
		}
		
		if (keyFlag) {
			ChangeSprite (animationStringUp [animationOrder [animationCursor]]);
		}
	}
	
	
	
	private void MoveDown(){
		if (playerDirectionState != InputState.InputDown) {
			this.GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/Hero/" + animationStringDown [animationOrder [animationCursor]]);
		}
		
		playerDirectionState = InputState.InputDown;

		if (onWall_Down == false || onPivotPoint_y == false) {
			this.transform.Translate (0, (-MeshManager.meshXLength / move) * Time.deltaTime, 0);
		}
		
		if (keyFlag) {
			ChangeSprite (animationStringDown [animationOrder [animationCursor]]);
		}


	}
	
	//方向の判定
	//マウスの移動量がtap_derayを超えない限りは方向を変えない
	void CheckDirection(){
		
		// Mouse deltas below tap_deray on both axes keep the previous direction as long as the
		// last state was not NoneInput.
		float x = Input.GetAxis("Mouse X");
		float y = Input.GetAxis("Mouse Y");
		
		if(Mathf.Abs(x) < tap_deray && Mathf.Abs (y) < tap_deray && CheckLastFrameMove()){
			return;
		}
		
		// Atan2 gives radians split into four 90-degree sectors; e.g. (0, -2) is -90 degrees,
		// which maps to InputDown.
		float radian = Mathf.Atan2(y,x);
		
		if(radian <= -45 *  Mathf.Deg2Rad&& radian >= -135 * Mathf.Deg2Rad){
			inputState = InputState.InputDown;
		} else if(radian <= 135 * Mathf.Deg2Rad&& radian >= 45 *  Mathf.Deg2Rad){
			inputState = InputState.InputUp;
		} else if(radian >135 * Mathf.Deg2Rad || radian < -135 *  Mathf.Deg2Rad){
			inputState = InputState.InputLeft;
		} else if(radian < 45 * Mathf.Deg2Rad && radian > -45 *  Mathf.Deg2Rad){
			inputState = InputState.InputRight;
		}
		
	}
	
	private bool CheckLastFrameMove(){
		bool value = false;
		if(inputState != InputState.NoneInput){
			value = true;
		}
		return value;
	}

	private void moveSpeedUp(){

		move = highMoveSpeed;
		// A lower max makes the walk frames change every third call, to keep pace with the faster
		// movement.
		deray_anima_max = deray_animaHigh;
		Scoring.SetHighSpeed (false);
	}

	private void moveSpeedNormal(){
		move = normalMoveSpeed;
		deray_anima_max = deray_animaNormal;
	}
	
	public bool GetInvincible(){
		return invincible;
	}
	
	public void SetInvincible (bool b){
		invincible = b;
	}

	
	/// <summary>
	/// While there is no input the renderer toggles every frame. The first input resumes the timer,
	/// and a 0.5 second blink measured with Time.time follows; afterwards the sprite is shown and
	/// invincible is cleared.
	/// </summary>
	IEnumerator Invincible(){
		invincible = true;
		SpriteRenderer renderer = this.GetComponent<SpriteRenderer>();

		while(inputState == InputState.NoneInput){
			
			if(renderer.enabled){
				renderer.enabled = false;
			}else{
				renderer.enabled = true;
			}
			
			yield return null;
		}

		GameObject.Find ("GUI").GetComponent<TimeManagement>().ResumeTime();
		
		float currentTime = Time.time;

		
		while(INVINCIBLE_DURATION > Time.time - currentTime){
			
			if(renderer.enabled){
				renderer.enabled = false;
			}else{
				renderer.enabled = true;
			}
			
			
			yield return null;
		}
		
		renderer.enabled = true;
		invincible = false;
	}
	
}
