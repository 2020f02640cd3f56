/*
 * Drives a sprite character on the first scene that walks right on its own, then turns upward and
 * fades out when it touches an object tagged "wall". Start picks a sprite set and an animation
 * order: the hero set, or one of four enemy sets at random. Update then calls one Move method per
 * frame, chosen by inputState. Every Move method both translates the transform and feeds
 * ChangeSprite, which changes frames only every deray_anima_max + 1 calls. The wall trigger
 * switches inputState and starts the Disappearing coroutine, which destroys the object once its
 * alpha reaches zero.
 */
using UnityEngine;
using System.Collections;

public class PlayerScriptFirstScene : MonoBehaviour
{
    /// <summary>
    /// Values held both by inputState, which Update acts on, and by playerDirectionState, the last
    /// direction a Move method drew. NoneInput is the value CheckLastFrameMove and Invincible treat
    /// as no direction.
    /// </summary>
    public enum InputState {
        NoneInput = 0,
        InputRight = 1,
        InputLeft = 2,
        InputUp = 3,
        InputDown = 4,
    }

    public enum PlayerDirectionState
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3
    }

    enum PlayerState {
        Spawn = 0,
        Play = 1,
        GetKey = 1
    }
    
    /// <summary>
    /// Length in seconds of the second blinking phase in Invincible, which starts only after input
    /// resumes.
    /// </summary>
    const float INVINCIBLE_DURATION = 0.5f;
    private bool invincible;

    /// <summary>
    /// Pair applied by moveSpeedNormal: move becomes 0.5 and deray_anima_max becomes 8, so the
    /// sprite frame changes on every 9th ChangeSprite call.
    /// </summary>
    float normalMoveSpeed = 0.5f;
    int deray_animaNormal = 8;

    /// <summary>
    /// Pair applied by moveSpeedUp: move becomes 0.38 and the frame changes on every 3rd
    /// ChangeSprite call.
    /// </summary>
    float highMoveSpeed = 0.38f;
    int deray_animaHigh = 2;

    /// <summary>
    /// MoveUp and MoveRight multiply this by Time.deltaTime, so there it is in units per second.
    /// MoveLeft and MoveDown divide MeshManager.meshXLength by it instead, so a larger value slows
    /// them.
    /// </summary>
    float move = 0.3f;
    float fov = 5.0f;

    /// <summary>
    /// Frame indices into the current direction's sprite array, walked by animationCursor.
    /// {0,1,0,2} plays frames 0, 1, 0, 2 and repeats, so every value must be a valid index into all
    /// four direction arrays.
    /// </summary>
    private int[] animationOrder;

    /// <summary>
    /// Default frame names; Start replaces all four arrays before any Move method reads them.
    /// </summary>
    protected string[] animationStringDown = {"chara1_1","chara1_2","chara1_3"};
    protected string[] animationStringUp = {"chara1_4","chara1_5","chara1_6"};
    protected string[] animationStringLeft = {"chara1_10","chara1_11","chara1_12"};
    protected string[] animationStringRight = { "chara1_7", "chara1_8", "chara1_9" };

    /// <summary>
    /// Upper bound of the deray_anima counter in ChangeSprite; at 14 a new frame appears every 15
    /// calls.
    /// </summary>
    private int deray_anima_max = 14;

    private AudioSource playerAudio;

    private SoundManager soundManager;
    



    // Use this for initialization
    void Start(){
        // keyFlag must be true for the Move methods to call ChangeSprite at all.
        state = (int)PlayerState.Spawn;
        keyFlag = true;
        int num;
        // Heroの場合は0を指定するから
        // Enemyの場合は一時的に1 ～ 5で指定
        if (IS_HERO)
        {
            num = 0;
        }
        else {
            // Unity's integer Random.Range excludes the upper bound, so num is 1 to 4 and always
            // matches one of the enemy cases below.
            num = Random.Range(1, 5);
        }
        
        //画像を指定
        switch (num) { 
        case 0:
            // Three frames per direction use the walk order {0,1,0,2}; enemy set 1 has only two
            // frames, so its order is {0,1} to stay in range.
            animationOrder = new int[] {0,1,0,2};
            animationStringLeft = new string[] { "chara1_1", "chara1_2", "chara1_3" };
            animationStringRight = new string[] { "chara1_7", "chara1_8", "chara1_9" };
            animationStringUp = new string[] { "chara1_4", "chara1_5", "chara1_6" };
            animationStringDown = new string[] { "chara1_7", "chara1_8", "chara1_9" };
            break;
        case 1:
            animationOrder = new int[] { 0, 1 };
            animationStringLeft = new string[] { "enemy1_7", "enemy1_8" };
            animationStringRight = new string[] { "enemy1_5", "enemy1_6" };
            animationStringUp = new string[] { "enemy1_3", "enemy1_4" };
            animationStringDown = new string[] { "enemy1_1", "enemy1_2" };
            break;
        case 2:
            animationOrder = new int[] { 0, 1, 0, 2 };
            animationStringLeft = new string[] { "enemy2_10", "enemy2_11", "enemy2_12" };
            animationStringRight = new string[] { "enemy2_7", "enemy2_8", "enemy2_9" };
            animationStringUp = new string[] { "enemy2_4", "enemy2_5", "enemy2_6" };
            animationStringDown = new string[] { "enemy2_1", "enemy2_2", "enemy2_3" };
            break;
        case 3:
            animationOrder = new int[] { 0, 1, 0, 2 };
            animationStringLeft = new string[] { "enemy3_10", "enemy3_11", "enemy3_12" };
            animationStringRight = new string[] { "enemy3_7", "enemy3_8", "enemy3_9" };
            animationStringUp = new string[] { "enemy3_4", "enemy3_5", "enemy3_6" };
            animationStringDown = new string[] { "enemy3_1", "enemy3_2", "enemy3_3" };
            break;
        case 4:
            animationOrder = new int[] { 0, 1, 0, 2 };
            animationStringLeft = new string[] { "enemy4_10", "enemy4_11", "enemy4_12" };
            animationStringRight = new string[] { "enemy4_7", "enemy4_8", "enemy4_9" };
            animationStringUp = new string[] { "enemy4_4", "enemy4_5", "enemy4_6" };
            animationStringDown = new string[] { "enemy4_1", "enemy4_2", "enemy4_3" };
            break;
        }


        // Overwrites the field default of move with the first-scene speed, 0.3 units per second.
        SetMoveSpeed(FIRSTSCENE_MOVESPEED);
        // Update keeps calling MoveRight while this stays InputRight; in the shown code only the
        // wall trigger changes it.
        inputState = InputState.InputRight;

        // プレイヤーと敵の進行方向の初期化
        playerDirectionState = InputState.InputRight;
    }

    /// <summary>
    /// Threshold on both mouse axes below which CheckDirection keeps the previous direction when
    /// one is set.
    /// </summary>
    const float tap_deray = 1.5f;

    /// <summary>
    /// keyFlag gates sprite animation, state stores a PlayerState value as an int, and deray_anima
    /// counts calls between frame changes.
    /// </summary>
    private bool keyFlag;
    private int state;
    private int deray_anima;

    /// <summary>
    /// Index into animationOrder for the next frame; ChangeSprite advances it and wraps it to 0.
    /// </summary>
    public int animationCursor;

    private float stick_x;
    private float stick_y;

    private int input_x;
    private int input_y;

    InputState inputState;
    /// <summary>
    /// Each Move method compares this with its own direction so that a turn reloads the sprite
    /// immediately.
    /// </summary>
    public InputState playerDirectionState = InputState.InputDown;

    /// <summary>
    /// Selects the hero sprite set and the Sprites/Hero folder; when false, a random enemy set is
    /// loaded from Sprites/Enemy.
    /// </summary>
    public bool IS_HERO = false;

    public double nonInputRange = 0.05;

    private float tileWidth = 0.8f;
    private float pivotWidth = 0.03f;

    private bool onPivotPoint_x = true;
    private bool onPivotPoint_y = true;

    /// <summary>
    /// MoveLeft and MoveDown translate only when the matching wall flag is false or the object is
    /// off its pivot point.
    /// </summary>
    private bool onWall_Left = true;
    private bool onWall_Right = true;
    private bool onWall_Up = true;
    private bool onWall_Down = true;

    float FIRSTSCENE_MOVESPEED = 0.3f;

    /// <summary>
    /// OnTriggerEnter2D writes move directly rather than going through this setter.
    /// </summary>
    public void SetMoveSpeed(float speed){
        move = speed;
    }

    // Update is called once per frame
    void Update()
    {
        // Any other inputState, NoneInput included, makes the object move up.
        if (inputState == InputState.InputRight) {
            MoveRight();
        }
        else {
            MoveUp();
        }
    }

    private void ChangeSprite(string sprite)
    {
        // The frame loads only when the counter is 0, and the counter then runs up to
        // deray_anima_max and wraps. With a maximum of 14, a new sprite appears on calls 1, 16, 31
        // and so on.
        if (deray_anima == 0)
        {
            if(IS_HERO){
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/" + sprite);
            }else{
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemy/" + sprite);
            }
            // With an animationOrder of length 4, the cursor goes 0, 1, 2, 3, 0. Callers pick the
            // frame name with the cursor value from before this advance.
            animationCursor++;
            if (animationCursor > animationOrder.Length - 1)
            {
                animationCursor = 0;
            }
        }

        deray_anima++;
        if (deray_anima > deray_anima_max)
        {
            deray_anima = 0;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // A wall slows the object to 0.06 units per second, drops it to sorting order 0 and
        // switches Update to MoveUp. The direct MoveUp call turns the sprite in this same frame.
        if (other.tag == "wall") {
            move = 0.06f;
            GetComponent<SpriteRenderer>().sortingOrder = 0;
            inputState = InputState.InputUp;
            MoveUp();
            // Each wall contact starts another Disappearing coroutine; the first one to finish
            // destroys the object.
            this.StartCoroutine("Disappearing");
        }

    }

    private IEnumerator Disappearing()
    {
        // Each frame alpha drops by 0.01 and scale by 0.001, so the fade lasts about 100 frames
        // and ends near scale 0.6.
        float scale = 0.7f;
        float alpha = 1.0f;
        while (alpha > 0f)
        {
            GetComponent<SpriteRenderer>().color = new Vector4(1,1,1,alpha);
            scale -= 0.001f; // 縮小係数
            this.transform.localScale = Vector3.one * scale;
            // Alpha is lowered only after the yield, so the first frame is drawn fully opaque.
            yield return null;
            alpha -= 0.01f;
        }

        Destroy(this.gameObject);

    }

    /// <summary>
    /// Steps toward a cell offset by 0.1 every 0.25 seconds. The axis is set by the first component
    /// beyond half a mesh cell, checked in the order right, left, up, down.
    /// </summary>
    private IEnumerator SetPlayerDirection(Vector2 distance) {
        float moveX = 0.0f;
        float moveY = 0.0f;
        float targetXY = 0f;

        string[] directionSprite = null;

        // 向いている方向によって画像を変える
        if (distance[0] > MeshManager.meshXLength / 2)
        {
            moveX = 0.1f;
            targetXY = distance[0];
            directionSprite = animationStringRight;
        }
        else if (distance[0] < -MeshManager.meshXLength / 2)
        {
            moveX = -0.1f;
            targetXY = distance[0] * -1;
            directionSprite = animationStringLeft;
        }
        else if (distance[1] > MeshManager.meshYLength / 2) {
            moveY = 0.1f;
            targetXY = distance[1];
            directionSprite = animationStringUp;
        }
        else if (distance[1] < -MeshManager.meshYLength / 2)
        {
            moveY = -0.1f;
            targetXY = distance[1] * -1;
            directionSprite = animationStringDown;
        }

        // The do-while runs at least once and continues while targetXY >= 0. An offset of 0.35
        // leaves 0.25, 0.15, 0.05 and then -0.05, giving four steps and 0.4 units in all.
        do {
            transform.Translate(moveX, moveY, 0);
			yield return new WaitForSeconds(0.25f);
			targetXY -= 0.1f;
            // Resetting the counter makes ChangeSprite load a new frame on every step rather than
            // every deray_anima_max + 1 calls.
            deray_anima = 0;
            ChangeSprite(directionSprite[animationOrder[animationCursor]]);
		} while (targetXY >= 0f);
    }

    public void Respawn(){
        // The down frame is applied only if deray_anima is 0 at this moment. The timer then
        // restarts on the GameManager object's TimeManagement component.
        state = (int)PlayerState.Spawn;
        ChangeSprite(animationStringDown[0]);
        GameObject.Find("GameManager").GetComponent<TimeManagement>().RestartTime();
    }

    void MoveRight()
    {
		// On a turn the sprite is replaced at once, since ChangeSprite alone may wait up to
		// deray_anima_max calls. This path always loads from the Sprites/Hero folder.
		if (playerDirectionState != InputState.InputRight) {
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/"+ animationStringRight[animationOrder[animationCursor]]);
        }

        playerDirectionState = InputState.InputRight;

        transform.Translate(move * Time.deltaTime, 0, 0);
        if (keyFlag)
        {
            ChangeSprite(animationStringRight[animationOrder[animationCursor]]);    // Change Sprites
        }
    
    }
	
    void MoveLeft()
    {
		if (playerDirectionState != InputState.InputLeft) {
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/"+ animationStringLeft[animationOrder[animationCursor]]);
        }

        playerDirectionState = InputState.InputLeft;

        // Movement stops only when the object is on the left wall and on the pivot point at the
        // same time.
        if (!onWall_Left || !onPivotPoint_x)
        {
            // Step size is meshXLength divided by move, then scaled by frame time.
            transform.Translate( -MeshManager.meshXLength / move * Time.deltaTime, 0, 0);
        }
        if (keyFlag)
        {
            ChangeSprite(animationStringLeft[animationOrder[animationCursor]]);
        }
        
    }
	
    void MoveUp()
    {
        if (playerDirectionState != InputState.InputUp)
        {
            if(IS_HERO){
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/"+ animationStringUp[animationOrder[animationCursor]]);
            }else{
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemy/"+ animationStringUp[animationOrder[animationCursor]]);
            }
        }

        playerDirectionState = InputState.InputUp;

        transform.Translate(0, move * Time.deltaTime, 0);
        if (keyFlag)
        {
            ChangeSprite(animationStringUp[animationOrder[animationCursor]]);
        }
        
    }
		
    void MoveDown()
    {
			
        if (playerDirectionState != InputState.InputDown)
        {
            GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Hero/"+ animationStringDown[animationOrder[animationCursor]]);
        }

        playerDirectionState = InputState.InputDown;

        if (!onWall_Down || !onPivotPoint_y)
        {
            transform.Translate(0, -MeshManager.meshXLength / move * Time.deltaTime, 0);
        }
        if (keyFlag)
        {
            ChangeSprite(animationStringDown[animationOrder[animationCursor]]);
        }
        
    }

    void CheckDirection() {

        float x = Input.GetAxis("Mouse X");

        // バーチャルスティックの値を取得
        float y = Input.GetAxis("Mouse Y");
        // CheckLastFrameMove is true for any inputState except NoneInput, so small motion keeps
        // the current direction. With NoneInput the angle is still computed.
        if (Mathf.Abs(x) < tap_deray && Mathf.Abs(y) < tap_deray){
            if (CheckLastFrameMove())
            {
                return;
            }
        }

        // アークタンジェントを使用して、ベクトルの角度を算出する
        float angle = Mathf.Atan2(y, x);

        // 角度から進行方向を取得
        if (- 45 * Mathf.Deg2Rad >= angle && angle >= - 135 * Mathf.Deg2Rad)
        {
            // Atan2 gives radians in -π..π. From -135° to -45° inclusive is down, 45° to 135°
            // inclusive is up, beyond ±135° is left, and the open range between -45° and 45° is
            // right. For example, x 2 and y 2 give exactly 45° and resolve to up.
            inputState = InputState.InputDown;
        }
        else if (135 * Mathf.Deg2Rad >= angle && angle >= 45 * Mathf.Deg2Rad)
        {
            inputState = InputState.InputUp;
        }
        else if (angle > 135 * Mathf.Deg2Rad || -135 * Mathf.Deg2Rad > angle)
        {
            inputState = InputState.InputLeft;
        }
        else if (45 * Mathf.Deg2Rad > angle && angle > -45 * Mathf.Deg2Rad)
        {
            inputState = InputState.InputRight;
        }
    }

    /// <summary>
    /// True whenever a direction is already set, which lets CheckDirection skip small movements.
    /// </summary>
    private bool CheckLastFrameMove() {
        bool result = false;

        if(inputState != InputState.NoneInput){
            result = true;
        }
        return result;
    }

    // スピードアップ
    void moveSpeedUp(){
        // Besides raising speed and frame rate, this clears the high-speed flag in Scoring.
        move = highMoveSpeed;
        deray_anima_max = deray_animaHigh;
        Scoring.SetHighSpeed(false);
    }

    void moveSpeedNormal(){
        move = normalMoveSpeed;
        deray_anima_max = deray_animaNormal;
    }
    

    public bool GetInvincible() {
        return invincible;
    }

    public void SetInvincible(bool b) {
         invincible = b;
    }

    private IEnumerator Invincible()
    {
        // The object is invincible and blinks every frame while inputState is NoneInput. It then
        // resumes the timer on the GUI object's TimeManagement and blinks for INVINCIBLE_DURATION
        // more seconds.
        invincible = true;
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        while (inputState == InputState.NoneInput)
        {
            if (renderer.enabled){
                renderer.enabled = false;
            }else{
                renderer.enabled = true;
            }
            yield return null;
        }

        GameObject.Find("GUI").GetComponent<TimeManagement>().ResumeTime();
        float currentTime = Time.time;
        while ((INVINCIBLE_DURATION) > (Time.time - currentTime) )
        {
            if (renderer.enabled)
            {
                renderer.enabled = false;
            }
            else
            {
                renderer.enabled = true;
            }
            yield return null;
        }

        // Blinking toggles once per frame and can end on a hidden frame, so the renderer is forced
        // visible before invincibility ends.
        renderer.enabled = true;

        invincible = false;
    }


}
