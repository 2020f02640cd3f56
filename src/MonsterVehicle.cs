/*
 * Moves an enemy one cell at a time across LevelBuild's map. SetMonster derives the start cell
 * from the spawn position, selects the patrol rule and faces the start direction. Each physics
 * step slides the enemy toward nextMesh; on arrival SetMesh commits the cell and SetNextMesh asks
 * MonsterBehaviour for a turn and sets the next target. Go* methods set the direction and at once
 * re-plan from the current cell. turnAroundProcess stops that nested re-plan from asking for a
 * second turn. Touching the player during play ends the run.
 */
using System;
using UnityEngine;

public class MonsterVehicle : MonsterEntity {
    private MonsterBehaviour monsterBehaviour;
    /// <summary>
    /// Cell the enemy last reached: X is the column, Y the row counted downward.
    /// </summary>
    private int positionMeshX;
    private int positionMeshY;
    private int nextMeshX;
    private int nextMeshY;
    /// <summary>
    /// Unit step on screen: X +1 is east and Y +1 is north, so the row changes by -directionY.
    /// </summary>
    private int directionX = 0;
    private int directionY = 0;

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    public void SetMonster(int monsterType, int direction) {
        this.monsterType = monsterType;
        // Converts world position back to a cell: with the 0.8 size and zero origin, x 2.4 gives
        // column 3 and y -1.6 gives row 2.
        this.nextMeshX = Mathf.FloorToInt(
            (this.transform.position.x - MeshManager.firstXMesh) / MeshManager.meshXLength);
        this.nextMeshY = Mathf.FloorToInt(
            (MeshManager.firstYMesh - this.transform.position.y) / MeshManager.meshYLength);
        // The patrol rule is set before SetDirection, because the Go* call there already plans the
        // first move with it.
        monsterBehaviour = GetComponent<MonsterBehaviour>();
        monsterBehaviour.SetBehaviourByMonsterType(monsterType);
        // nextMesh now holds the spawn cell, and SetMesh inside the Go* call copies it into the
        // position, so planning starts where the enemy stands.
        SetDirection(direction);
        StartSpriteAnimation();
    }

    private void SetDirection(int direction) {
        switch (direction) {
            case (int) Direction.North:
                GoNorth();
                break;
            case (int) Direction.East:
                GoEast();
                break;
            case (int) Direction.South:
                GoSouth();
                break;
            case (int) Direction.West:
                GoWest();
                break;
        }
    }

    private void FixedUpdate() {
        // Enemies freeze once the stage is cleared, the player is dying or the game is over.
        if (GameStateScript.state == GameState.Clear || GameStateScript.state == GameState.Dying ||
            GameStateScript.state == GameState.GameOver) {
            return;
        }
        // Step is cell size over seconds per cell: with moveSpeed 0.5 the enemy covers 1.6 units
        // per second, times deltaTime, along the current direction.
        this.transform.Translate(
            MeshManager.meshXLength / moveSpeed * directionX * Time.deltaTime,
            MeshManager.meshYLength / moveSpeed * directionY * Time.deltaTime, 0);
        // Arrival counts when position and target round to the same tenth; x must match before y
        // is compared.
        if (Math.Round(this.transform.position.x, 1) != Math.Round(
                MeshManager.firstXMesh + this.nextMeshX * MeshManager.meshXLength, 1)) {
            return;
        }
        if (Math.Round(this.transform.position.y, 1) == Math.Round(
                MeshManager.firstYMesh - this.nextMeshY * MeshManager.meshYLength, 1) &&
            !turnAroundProcess) {
            SetMesh();
        }
    }

    /// <summary>
    /// Commits the reached cell and plans the next one; it runs on arrival and from every Go* call.
    /// </summary>
    private void SetMesh() {
        this.positionMeshX = this.nextMeshX;
        this.positionMeshY = this.nextMeshY;
        SetNextMesh();
    }

    /// <summary>
    /// Does nothing until LevelBuild has loaded a map.
    /// </summary>
    private void SetNextMesh() {
        if (LevelBuild.levelMap == null) {
            return;
        }
        // A non-Straight answer sets the flag, and SetTurn's Go* call re-enters this method. That
        // call takes the lower path, targets one cell along the new direction and clears the flag.
        // Example: facing East at row 4, column 2, TurnRight turns South and the target becomes
        // row 5, column 2.
        if (!turnAroundProcess) {
            //敵の行動パターンによって挙動が変わる
            //次のマス
            TurnState turn = GetComponent<MonsterBehaviour>().GetNextState(GetNextBlockCondition());
            if (turn != TurnState.Straight) {
                this.turnAroundProcess = true;
            }
            SetTurn(turn);
            return;
        }
        SetTurn(TurnState.Straight);
        turnAroundProcess = false;
    }

    /// <summary>
    /// Returns the cells ahead [0], right [1] and left [2] of the current facing; index 3 stays 0.
    /// Facing East at row 4, column 2: ahead (4, 3), right (5, 2), left (3, 2). Indexes are not
    /// bounds-checked, so an enemy must not stand on the outermost row or column.
    /// </summary>
    private int[] GetNextBlockCondition() {
        int[] nextBlock = new int[4];
        nextBlock[0] = LevelBuild.mapLocation[this.positionMeshY - this.directionY][
            this.positionMeshX + this.directionX];
        nextBlock[1] = LevelBuild.mapLocation[this.positionMeshY + this.directionX][
            this.positionMeshX + this.directionY];
        nextBlock[2] = LevelBuild.mapLocation[this.positionMeshY - this.directionX][
            this.positionMeshX - this.directionY];
        return nextBlock;
    }

    /// <summary>
    /// Each Go* sets the unit vector and facing, then re-plans from the current cell via SetMesh.
    /// </summary>
    private void GoWest() {
        this.directionX = -1;
        this.directionY = 0;
        this.directionState = Direction.West;
        SetMesh();
    }

    private void GoNorth() {
        this.directionX = 0;
        this.directionY = 1;
        this.directionState = Direction.North;
        SetMesh();
    }

    private void GoEast() {
        this.directionX = 1;
        this.directionY = 0;
        this.directionState = Direction.East;
        SetMesh();
    }

    private void GoSouth() {
        this.directionX = 0;
        this.directionY = -1;
        this.directionState = Direction.South;
        SetMesh();
    }

    private void SetTurn(TurnState turn) {
        switch (turn) {
            case TurnState.TurnRight:
                TurnRightWorld();
                break;
            case TurnState.TurnLeft:
                TurnLeftWorld();
                break;
            case TurnState.TurnOver:
                TurnOver();
                break;
            case TurnState.Straight:
                Straight();
                break;
        }
    }

    private void Straight() {
        // Targets one cell onward; the row subtracts directionY because north is up while rows
        // count down.
        this.nextMeshX = this.positionMeshX + this.directionX;
        this.nextMeshY = this.positionMeshY - this.directionY;
    }

    private void TurnOver() {
        switch (directionState) {
            case Direction.East:
                GoWest();
                break;
            case Direction.West:
                GoEast();
                break;
            case Direction.North:
                GoSouth();
                break;
            case Direction.South:
                GoNorth();
                break;
        }
        // Restarting the repeating call shows the new facing's frames without waiting out the rest
        // of the 0.5-second interval.
        StopSpriteAnimation();
        StartSpriteAnimation();
    }

    private void TurnLeftWorld() {
        if (directionState == Direction.North) {
            GoWest();
        }
        else if (directionState == Direction.West) {
            GoSouth();
        }
        else if (directionState == Direction.South) {
            GoEast();
        }
        else if (directionState == Direction.East) {
            GoNorth();
        }
        StopSpriteAnimation();
        StartSpriteAnimation();
    }

    private void TurnRightWorld() {
        if (directionState == Direction.North) {
            GoEast();
        }
        else if (directionState == Direction.East) {
            GoSouth();
        }
        else if (directionState == Direction.South) {
            GoWest();
        }
        else if (directionState == Direction.West) {
            GoNorth();
        }
        StopSpriteAnimation();
        StartSpriteAnimation();
    }

    public void SetMoveSpeed(float speed) {
        moveSpeed = speed;
    }

    void OnTriggerStay2D(Collider2D other) {
        // Kills the player at most once: the check needs GamePlay and the next assignment leaves
        // it, so later contacts in the same overlap do nothing. Invincible players are ignored.
        if (other.tag == "Player" && GameStateScript.state == GameState.GamePlay && !other.GetComponent<PlayerScript>().GetInvincible()) {
            Debug.Log("Death");
            GameStateScript.state = GameState.Dying;//ゲーム状態を変更
            SoundManager soundManager = SoundManager.GetInstance();
            soundManager.stopBgm();
            soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Die), 0f, null);
            other.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Item/grave");
            // Needs an object named GameManager carrying GameStateScript; the reason is stored
            // before AfterGameProcess runs.
            GameObject.Find("GameManager").GetComponent<GameStateScript>().deathReason = GameStateScript.DeathReason.ENEMY;
            GameObject.Find("GameManager").GetComponent<GameStateScript>().AfterGameProcess();
        }
    }
}
