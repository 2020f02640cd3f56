/*
 * Builds the playable grid for the current level from the integer map that LevelBrick returns for
 * Scoring.level. Start loads the prefabs and prepares the level data, then LoadLevel lays a floor
 * tile on every cell. It hands each non-zero cell to GetBlockType, which picks a prefab and name
 * by cell value and passes the clone to SetObjectType for per-type set-up such as wall sprites and
 * enemy speed, start direction and animation frames. The map stays reachable through the static
 * fields, which enemies read to inspect neighbouring cells. Both fields are assigned before any
 * enemy is created, so enemy set-up already finds them.
 */
using UnityEngine;

public class LevelBuild : MonoBehaviour
{

    /// <summary>
    /// Cell values indexed by row then column; the row index grows downward on screen and the
    /// column index grows rightward.
    /// </summary>
    public static int[][] levelMap;
    /// <summary>
    /// Holds the same array object as levelMap, because LoadLevel assigns the reference. Zeroing a
    /// cell here also zeroes it in levelMap. MonsterVehicle reads neighbour cells from this field.
    /// </summary>
    public static int[][] mapLocation;

    /// <summary>
    /// Prefabs loaded once in Start and cloned for each matching cell; every path must exist under
    /// a Resources folder for its cell type to spawn.
    /// </summary>
    private GameObject brick;
    private GameObject key;
    private GameObject treasure;
    private GameObject hero;
    private GameObject enemy;
    private GameObject floor;
    private GameObject heart;
    private GameObject stair;

    // Use this for initialization
    void Start()
    {
        //ブロックのモデルをゲット
        brick = Resources.Load<GameObject>("Prefabs/brick");
        key = Resources.Load<GameObject>("Prefabs/key");
        treasure = Resources.Load<GameObject>("Prefabs/treasure");
        hero = Resources.Load<GameObject>("Prefabs/Hero");
        enemy = Resources.Load<GameObject>("Prefabs/slimmer");
        floor = Resources.Load<GameObject>("Prefabs/floor");
        heart = Resources.Load<GameObject>("Prefabs/heart");
        stair = Resources.Load<GameObject>("Prefabs/stair");

        LevelBrick.SetLevel();
        LoadLevel();
    }

    // Update is called once per frame
    void Update()
    {
    }

    //マップ作成
    void LoadLevel()
    {
        //読み込むレベルを引数に
        levelMap = LevelBrick.GetLevel(Scoring.level);
        // Array assignment shares the jagged array rather than copying it, so the cells cleared
        // below read as empty through both fields.
        mapLocation = levelMap;
        //levelMap.Length.. mapの行数
        for (int i = 0; i < levelMap.Length; i++)
        {
            // mapの列数だけブロックを作る
            for (int j = 0; j < levelMap[i].Length; j++)
            {
                // val is read before the cell may be cleared below, so the original value still
                // decides which object spawns.
                int val = levelMap[i][j];
                // Cell (row i, column j) maps to x = firstXMesh + 0.8 * j and y = firstYMesh - 0.8
                // * i. Both origins are 0, so row 2, column 3 lands at (2.4, -1.6). Walls get a
                // floor tile under them too.
                var ins = (GameObject)Instantiate(floor, new Vector3(MeshManager.firstXMesh + MeshManager.meshXLength * j, MeshManager.firstYMesh - MeshManager.meshYLength * i, 0), Quaternion.identity);
                ins.name = "Floor";
                // GameObject.Find returns null when no active object is named Level, so the scene
                // needs one for this line to work; it is looked up again for each cell.
                ins.transform.parent = GameObject.Find("Level").transform;
                // Floor look by level: above 20 uses floor3, 11 to 20 uses floor2, and lower
                // levels keep the prefab's own sprite. For example, level 15 fails the first test
                // and passes the second.
                if (Scoring.level > 20)
                {
                    ins.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Block/floor3");
                }
                else if (Scoring.level > 10)
                {
                    ins.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Block/floor2");
                }
                if (val != 0)
                {
                    // Values above 6 (enemies 7 to 18 and the stair 19) are cleared in the shared
                    // map, so enemy neighbour checks treat those start cells as open floor. Values
                    // 1 to 6 stay, so walls still block.
                    if (val > 6)
                    {
                        mapLocation[i][j] = 0;
                    }
                    GetBlockType(i, j, val);
                }
            }
        }
    }
    //mapにあるブロックの分だけブロック作る
    void GetBlockType(int i, int j, int id)
    {
        // Maps a cell value to a prefab and an object name: 1 and 2 are walls, 3 the hero, 4
        // treasure, 5 a key, 6 the heart, 7 to 18 the shared enemy prefab and 19 the stair.
        GameObject clone = null;
        string objectName;

        switch (id)
        {
            case 1:
                clone = brick;
                objectName = "Wall";
                break;
            case 2:   //太字
                clone = brick;
                objectName = "Wall";
                break;
            case 4:   //宝箱
                clone = treasure;
                objectName = "Treasure";
                break;
            case 3:  //自キャラ
                clone = hero;
                objectName = "Hero";
                break;
            case 5:   //鍵
                clone = key;
                objectName = "Key";
                break;
            case 6:   //ゴール
                clone = heart;
                objectName = "Heart";
                break;
            // Values 7 to 18 all clone one enemy prefab; their speed, start direction, patrol rule
            // and frames come from SetObjectType and MonsterBehaviour, keyed by the same id.
            case 7:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 8:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 9:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 10:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 11:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 12:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 13:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 14:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 15:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 16:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 17:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 18:   //敵
                clone = enemy;
                objectName = "Enemy";
                break;
            case 19:   //階段
                clone = stair;
                objectName = "stair";
                break;
            default:
                objectName = string.Empty;
                break;
        }

        // Uses the same cell-to-world formula as the floor tile, so object and floor share a
        // position. For enemies, SetMonster later turns this position back into cell indices.
        var ins = (GameObject)Instantiate(clone, new Vector3(MeshManager.firstXMesh + MeshManager.meshXLength * j, MeshManager.firstYMesh - MeshManager.meshYLength * i, 0), Quaternion.identity);
        ins.name = objectName;
        // Runs after placing, because SetMonster reads the clone's position to find its start
        // cell.
        SetObjectType(ins, id);
    }

    //idの種類によってクローンのスクリプトを変更したいよ
    void SetObjectType(GameObject clone, int id)
    {
        // Fetched for each clone; prefabs without MonsterVehicle give null, and the result is only
        // used in the enemy branches 7 to 18.
        MonsterVehicle monsterVehicleScript = clone.GetComponent<MonsterVehicle>();
        switch (id)
        {
            // Only wall cells (1 and 2) are parented under Level; other spawned objects stay at
            // the scene root.
            case 1:  //ブロック
                clone.transform.parent = GameObject.Find("Level").transform;
                break;
            // Value 2 swaps in the wall2 sprite but stays a Wall by name and on the map, where
            // enemies treat 1 and 2 alike as blocking ahead.
            case 2:  //太字
                clone.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Block/wall2");
                clone.transform.parent = GameObject.Find("Level").transform;
                break;
            case 4:  //宝箱
                break;
            case 3:  //自キャラ
                break;
            case 5:  //鍵
                break;
            case 6:  //ゴール
                break;
            // Enemies 7 to 9 start facing West (direction 3), patrol with PatrolRight and use the
            // two-frame enemy1 set; they differ only in seconds per cell.
            case 7:  //敵
                // SetMonster must run first: it records the type, reads the start cell from the
                // position, selects the patrol rule and turns to the given direction.
                monsterVehicleScript.SetMonster(id, 3);
                // moveSpeed is seconds per cell: 0.8 / 2.5 gives 0.32 world units per second, so 7
                // is the slowest of this group and 9 at 0.5 (1.6 units per second) the fastest.
                monsterVehicleScript.SetMoveSpeed(2.5f);
                // With two frames, order {0, 1} alternates the two sprites of the current facing
                // every 0.5 seconds.
                monsterVehicleScript.animationOrder = new int[2] { 0, 1 };
                monsterVehicleScript.animationSpriteLeft = new string[2] { "enemy1_7", "enemy1_8" };
                monsterVehicleScript.animationSpriteRight = new string[2] { "enemy1_5", "enemy1_6" };
                monsterVehicleScript.animationSpriteUp = new string[2] { "enemy1_3", "enemy1_4" };
                monsterVehicleScript.animationSpriteDown = new string[2] { "enemy1_1", "enemy1_2" };
                break;
            case 8:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 3);
                monsterVehicleScript.SetMoveSpeed(1f);
                monsterVehicleScript.animationOrder = new int[2] { 0, 1 };
                monsterVehicleScript.animationSpriteLeft = new string[2] { "enemy1_7", "enemy1_8" };
                monsterVehicleScript.animationSpriteRight = new string[2] { "enemy1_5", "enemy1_6" };
                monsterVehicleScript.animationSpriteUp = new string[2] { "enemy1_3", "enemy1_4" };
                monsterVehicleScript.animationSpriteDown = new string[2] { "enemy1_1", "enemy1_2" };
                break;
            case 9:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 3);
                monsterVehicleScript.SetMoveSpeed(0.5f);
                monsterVehicleScript.animationOrder = new int[2] { 0, 1 };
                monsterVehicleScript.animationSpriteLeft = new string[2] { "enemy1_7", "enemy1_8" };
                monsterVehicleScript.animationSpriteRight = new string[2] { "enemy1_5", "enemy1_6" };
                monsterVehicleScript.animationSpriteUp = new string[2] { "enemy1_3", "enemy1_4" };
                monsterVehicleScript.animationSpriteDown = new string[2] { "enemy1_1", "enemy1_2" };
                break;
            case 10:  //敵
                // Enemies 10 to 12 start facing East (direction 1) and patrol with PatrolLeft, at
                // 1.667, 0.667 and 0.333 seconds per cell.
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 1);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(1.667f);
                // Frame indexes 0, 1, 0, 2 repeat; moving down, for example, this shows enemy2_1,
                // enemy2_2, enemy2_1, enemy2_3 and starts over.
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy2_10", "enemy2_11", "enemy2_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy2_7", "enemy2_8", "enemy2_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy2_4", "enemy2_5", "enemy2_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy2_1", "enemy2_2", "enemy2_3" };
                break;
            case 11:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 1);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(0.667f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy2_10", "enemy2_11", "enemy2_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy2_7", "enemy2_8", "enemy2_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy2_4", "enemy2_5", "enemy2_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy2_1", "enemy2_2", "enemy2_3" };
                break;
            case 12:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 1);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(0.333f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy2_10", "enemy2_11", "enemy2_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy2_7", "enemy2_8", "enemy2_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy2_4", "enemy2_5", "enemy2_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy2_1", "enemy2_2", "enemy2_3" };
                break;
            case 13:  //敵
                // Enemies 13 to 15 start facing North (direction 0). Their rule reverses only at
                // walls, so they shuttle up and down the column they start in, at 1.25, 0.5 and
                // 0.25 seconds per cell.
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 0);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(1.25f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy3_10", "enemy3_11", "enemy3_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy3_7", "enemy3_8", "enemy3_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy3_4", "enemy3_5", "enemy3_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy3_1", "enemy3_2", "enemy3_3" };
                break;
            case 14:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 0);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(0.5f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy3_10", "enemy3_11", "enemy3_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy3_7", "enemy3_8", "enemy3_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy3_4", "enemy3_5", "enemy3_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy3_1", "enemy3_2", "enemy3_3" };
                break;
            case 15:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 0);
                monsterVehicleScript.SetMoveSpeed(0.25f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy3_10", "enemy3_11", "enemy3_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy3_7", "enemy3_8", "enemy3_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy3_4", "enemy3_5", "enemy3_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy3_1", "enemy3_2", "enemy3_3" };
                break;
            case 16:  //敵
                // Enemies 16 to 18 start facing East. Their rule also reverses only at walls, so
                // they shuttle along their starting row at 1, 0.333 and 0.2 seconds per cell; the
                // last is 4 units per second.
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 1);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(1f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy4_10", "enemy4_11", "enemy4_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy4_7", "enemy4_8", "enemy4_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy4_4", "enemy4_5", "enemy4_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy4_1", "enemy4_2", "enemy4_3" };
                break;
            case 17:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 1);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(0.333f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy4_10", "enemy4_11", "enemy4_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy4_7", "enemy4_8", "enemy4_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy4_4", "enemy4_5", "enemy4_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy4_1", "enemy4_2", "enemy4_3" };
                break;
            case 18:  //敵
                clone.GetComponent<MonsterVehicle>().SetMonster(id, 1);
                clone.GetComponent<MonsterVehicle>().SetMoveSpeed(0.2f);
                monsterVehicleScript.animationOrder = new int[4] { 0, 1, 0, 2 };
                monsterVehicleScript.animationSpriteLeft = new string[3] { "enemy4_10", "enemy4_11", "enemy4_12" };
                monsterVehicleScript.animationSpriteRight = new string[3] { "enemy4_7", "enemy4_8", "enemy4_9" };
                monsterVehicleScript.animationSpriteUp = new string[3] { "enemy4_4", "enemy4_5", "enemy4_6" };
                monsterVehicleScript.animationSpriteDown = new string[3] { "enemy4_1", "enemy4_2", "enemy4_3" };
                break;
        }
    }

    void OnGUI()
    {
    }
}
