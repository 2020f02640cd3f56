/*
 * Base for enemies that animates their sprite by facing. StartSpriteAnimation schedules
 * SpriteAnimation every 0.5 seconds. SpriteAnimation picks the frame array for directionState,
 * takes the frame index from animationOrder at the cursor, loads that sprite from Sprites/Enemy
 * and advances the cursor with wrap-around. Subclasses set directionState, monsterType and
 * moveSpeed.
 */
using UnityEngine;

public class MonsterEntity : MonoBehaviour
{
    /// <summary>
    /// Entries index the four per-direction sprite arrays, so each must be below every one of those
    /// arrays' lengths.
    /// </summary>
    public int[] animationOrder;
    public string[] animationSpriteLeft;
    public string[] animationSpriteRight;
    public string[] animationSpriteUp;
    public string[] animationSpriteDown;
    /// <summary>
    /// Not reset by StopSpriteAnimation, so a restart continues the sequence where it stopped.
    /// </summary>
    private int animationCursor = 0;
    protected bool backwardProcess = false;
    protected bool turnAroundProcess;
    protected Direction directionState;
    protected int monsterType;

    protected enum Direction
    {
        North = 0,
        East = 1,
        South = 2,
        West = 3,
    }

    /// <summary>
    /// Seconds to cross one cell; MonsterVehicle divides the cell size by it, so a smaller value is
    /// faster.
    /// </summary>
    protected float moveSpeed = 0.5f; //0.5秒で1マス

    public void StartSpriteAnimation()
    {
        // The method is found by its name string, here and in CancelInvoke.
        InvokeRepeating("SpriteAnimation", 0.0f, 0.5f);
        return;
    }

    public void StopSpriteAnimation()
    {
        CancelInvoke("SpriteAnimation");
        return;
    }

    public void SetMonsterEntity()
    {
        StartSpriteAnimation();
    }
    private void SpriteAnimation()
    {
        string spritePath;
        if (directionState == Direction.East)
        {
            spritePath = animationSpriteRight[animationOrder[animationCursor]];
        }
        else if (directionState == Direction.North)
        {
            spritePath = animationSpriteUp[animationOrder[animationCursor]];
        }
        else if (directionState == Direction.South)
        {
            spritePath = animationSpriteDown[animationOrder[animationCursor]];
        }
        else
        {
            // West, and any value outside the enum, uses the left-facing frames.
            spritePath = animationSpriteLeft[animationOrder[animationCursor]];
        }
        GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/Enemy/" + spritePath);
        animationCursor++;
        // With order {0, 1, 0, 2} the cursor runs 0, 1, 2, 3 and then back to 0.
        if (animationCursor > animationOrder.Length - 1)
        {
            animationCursor = 0;
        }
        return;
    }
}
