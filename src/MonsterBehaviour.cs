/*
 * Chooses an enemy's turn at each cell from its patrol rule and a snapshot of nearby cells.
 * SetBehaviourByMonsterType fixes the rule once from the enemy id. MonsterVehicle then calls
 * GetNextState each time it reaches a cell, passing the cells ahead, right and left at indexes 0,
 * 1 and 2, where 0 means open floor. The returned TurnState tells the vehicle to go straight, turn
 * or reverse.
 */
using UnityEngine;

public class MonsterBehaviour : MonoBehaviour
{

    private enum BehaviourState
    {
        PatrolRight = 0,
        PatrolLeft = 1,
        PatrolHorizontal = 2,
        PatrolVertical = 3
    }

    private BehaviourState monsterBehaviour;

    private enum EnemyState
    {
        Spawn = 0, //出現時の動作
        Wander = 1, //思考停止状態
        Pursuit = 2, //プレイヤーを追う
        Catch = 3, //プレイヤーを捕捉
        Dead = 4//死
    }

    private EnemyState state;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Ids outside 7 to 18 leave the field at its default, PatrolRight (0).
    /// </summary>
    public void SetBehaviourByMonsterType(int monsterType)
    {
        if (monsterType == 7 || monsterType == 8 || monsterType == 9)
        {
            monsterBehaviour = BehaviourState.PatrolRight;
        }
        else if (monsterType == 10 || monsterType == 11 || monsterType == 12)
        {
            monsterBehaviour = BehaviourState.PatrolLeft;
        }
        else if (monsterType == 13 || monsterType == 14 || monsterType == 15)
        {
            monsterBehaviour = BehaviourState.PatrolHorizontal;
        }
        else if (monsterType == 16 || monsterType == 17 || monsterType == 18)
        {
            monsterBehaviour = BehaviourState.PatrolVertical;
        }
    }

    /// <summary>
    /// PatrolHorizontal and PatrolVertical share PatrolOneLine, so they act alike here; the line
    /// they travel depends only on the start direction LevelBuild gives them.
    /// </summary>
    public TurnState GetNextState(int[] nextBlock)
    {
        TurnState state;
        switch (monsterBehaviour)
        {
            case BehaviourState.PatrolLeft:
                state = PatrolLeft(nextBlock);
                break;
            case BehaviourState.PatrolRight:
                state = PatrolRight(nextBlock);
                break;
            case BehaviourState.PatrolHorizontal:
                state = PatrolOneLine(nextBlock);
                break;
            case BehaviourState.PatrolVertical:
                state = PatrolOneLine(nextBlock);
                break;
            default:
                state = TurnState.Straight;
                break;
        }
        return state;
    }

    /// <summary>
    /// Takes any open cell on the left first. Otherwise it turns right only when the right is open
    /// and anything non-zero lies ahead, else it falls back to reversing at walls. Example: facing
    /// North with a wall ahead, 1 on the left and 0 on the right gives TurnRight.
    /// </summary>
    private TurnState PatrolLeft(int[] block)
    {
        if (block[2] == 0)
        {
            return TurnState.TurnLeft;
        }
        if (block[1] == 0 && block[0] != 0)
        {
            return TurnState.TurnRight;
        }
        return PatrolOneLine(block);
    }
    /// <summary>
    /// Mirror of PatrolLeft with the right side winning: an open right cell always causes a right
    /// turn, so the enemy keeps taking openings on its right.
    /// </summary>
    private TurnState PatrolRight(int[] block)
    {

        if (block[1] == 0)
        {
            return TurnState.TurnRight;
        }
        if (block[2] == 0 && block[0] != 0)
        {
            return TurnState.TurnLeft;
        }
        return PatrolOneLine(block);
    }

    /// <summary>
    /// Only values 1 and 2 ahead force a reversal; any other non-zero value ahead, such as a key
    /// cell, still gives Straight.
    /// </summary>
    private TurnState PatrolOneLine(int[] block)
    {
        if (block[0] == 1 || block[0] == 2)
        {
            return TurnState.TurnOver;
        }

        return TurnState.Straight;
    }

}
