/*
 * Builds stages from their maps and checks the objects placed, each monster's speed and sprite
 * family, and the hero's moves on the stick. It also covers keys and the treasure, hearts, and the
 * clear that saves and scores the stage.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageTests : Play
{
    /// <summary>
    /// Seconds a monster of each map code takes to cross one 0.8 cell.
    /// </summary>
    private static readonly Dictionary<int, float> SECONDS_PER_CELL = new Dictionary<int, float>
    {
        { 7, 2.5f }, { 8, 1f }, { 9, 0.5f }, { 10, 1.667f }, { 11, 0.667f }, { 12, 0.333f },
        { 13, 1.25f }, { 14, 0.5f }, { 15, 0.25f }, { 16, 1f }, { 17, 0.333f }, { 18, 0.2f },
    };

    private static TimeManagement Clock => Find("GUI").GetComponent<TimeManagement>();

    private static int Count(string name) => Engine.Objects.Count(o => o.name == name);

    [Theory]
    [InlineData(1, "Sprites/Block/floor")]
    [InlineData(11, "Sprites/Block/floor2")]
    [InlineData(21, "Sprites/Block/floor3")]
    public void StageIsBuiltFromItsMap(int level, string floor)
    {
        Stage(level);
        LevelBrick.SetLevel();
        int[] cells = LevelBrick.GetLevel(level).SelectMany(row => row).ToArray();
        // Every cell gets a floor. Codes 1 and 2 become walls, with the wall2 sprite only for 2; 5
        // gives keys, 6 hearts and 7 to 18 enemies; hero, treasure and stair come once each.
        Assert.Equal(cells.Length, Count("Floor"));
        Assert.Equal(floor, SpriteOf("Floor"));
        Assert.Equal(cells.Count(c => c == 1 || c == 2), Count("Wall"));
        Assert.Equal(cells.Count(c => c == 2), Engine.Objects.Count(o =>
            o.name == "Wall" && o.GetComponent<SpriteRenderer>().sprite.name == "Sprites/Block/wall2"));
        Assert.Equal(1, Count("Hero"));
        Assert.Equal(cells.Count(c => c == 5), Count("Key"));
        Assert.Equal(1, Count("Treasure"));
        Assert.Equal(cells.Count(c => c == 6), Count("Heart"));
        Assert.Equal(1, Count("stair"));
        Assert.Equal(cells.Count(c => c >= 7 && c <= 18), Count("Enemy"));
    }

    [Fact]
    public void EveryMonsterMovesAtItsSpeedWithItsSprites()
    {
        for (int level = 1; level <= LevelBrick.MAX_LEVEL; level++)
        {
            Scoring.level = level;
            Engine.LoadScene("FirstGUIScene");
            // One frame builds the stage. Spawns are read before the two frames (0.04 s) in which
            // the monsters move.
            Engine.Frame();
            LevelBrick.SetLevel();
            int[][] map = LevelBrick.GetLevel(level);
            GameObject[] monsters = Engine.Objects.Where(o => o.name == "Enemy").ToArray();
            Vector3[] spawn = monsters.Select(m => m.transform.position).ToArray();
            Engine.Frame();
            Engine.Frame();
            for (int i = 0; i < monsters.Length; i++)
            {
                // Inverts Cell, rounding to the nearest centre, to find the map code under each
                // monster's spawn.
                int code = map[Mathf.FloorToInt(-spawn[i].y / 0.8f + 0.5f)][Mathf.FloorToInt(spawn[i].x / 0.8f + 0.5f)];
                Vector3 moved = monsters[i].transform.position - spawn[i];
                // The distance moved is speed times 0.04 s. For code 7 that is 0.8 / 2.5 × 0.04 =
                // 0.0128, checked to three decimals.
                Assert.Equal(0.8f / SECONDS_PER_CELL[code] * 0.04f, Mathf.Abs(moved.x) + Mathf.Abs(moved.y), 3);
                // Codes come in threes: 7–9 give enemy1_, 10–12 enemy2_, 13–15 enemy3_ and 16–18
                // enemy4_.
                string family = "enemy" + ((code - 7) / 3 + 1) + "_";
                Assert.StartsWith("Sprites/Enemy/" + family, monsters[i].GetComponent<SpriteRenderer>().sprite.name);
            }
        }
    }

    [Fact]
    public void HeroWalksOnTheStickTurnsOnlyAtACellCentreAndStopsBeforeABrick()
    {
        Stage(1);
        // After 0.6 s of up, the stick turns right. 0.1 s later x is still 0.8 and y is above row
        // 4, so the hero goes on to a cell centre before turning.
        Engine.HoldAxis("Vertical", 1);
        Wait(0.6f);
        Engine.HoldAxis("Vertical", 0);
        Engine.HoldAxis("Horizontal", 1);
        Wait(0.1f);
        Assert.Equal(0.8f, Find("Hero").transform.position.x, 3);
        Assert.True(Find("Hero").transform.position.y > Cell(4, 1).y);
        Wait(2);
        Near(Cell(3, 3), Find("Hero").transform.position);
    }

    [Fact]
    public void TreasureStaysShutWhileAKeyIsLeftAndTheLastKeyShowsTheGuiKey()
    {
        Stage(1);
        // The first route ends at (9, 9) with a key still lying, so the treasure only plays its
        // shut sound. The second ends at (1, 9) and must take the last key.
        Walk((5, 1), (3, 1), (3, 3), (5, 3), (5, 7), (3, 7), (3, 9), (7, 9), (7, 7), (9, 7), (9, 9));
        Assert.Contains("SE/hikari_4_SE_takaraclose", output.ToString());
        Assert.Equal(GameState.GamePlay, GameStateScript.state);
        Assert.False(Find("key_icon").GetComponent<SpriteRenderer>().enabled);

        Walk((9, 9), (9, 7), (7, 7), (7, 9), (3, 9), (3, 7), (1, 7), (1, 9));
        Assert.Contains("SE/hikari_4_SE_key", output.ToString());
        Assert.True(Find("key_icon").GetComponent<SpriteRenderer>().enabled);
        Assert.Null(Find("Key"));
    }

    [Fact]
    public void HeartGivesBackALostLifeButNoMoreThanOne()
    {
        Stage(3);
        // A life is taken by hand. Two frames on the heart give it back, and a further
        // IncreaseLife leaves lives at 1.
        Scoring.DecreaseLife();
        Assert.False(Find("life_0").GetComponent<SpriteRenderer>().enabled);
        Find("Hero").transform.position = Find("Heart").transform.position;
        Wait(0.04f);
        Assert.Equal(1, Scoring.lives);
        Assert.True(Find("life_0").GetComponent<SpriteRenderer>().enabled);
        Assert.Null(Find("Heart"));
        Scoring.IncreaseLife();
        Assert.Equal(1, Scoring.lives);
    }

    [Fact]
    public void ClearSavesTheStageScoresTheTimeLeftAndWalksTheHeroOnToTheStair()
    {
        Stage(1);
        Walk(ToKey);
        Walk(KeyToTreasure);
        Assert.Equal(GameState.Clear, GameStateScript.state);
        Assert.Equal(1, SaveDataManager.Instance.GetData(1));
        // The score is STAGE_SCORE plus TIME_SCORE for each whole second left on the clock.
        Assert.Equal(Scoring.STAGE_SCORE + Scoring.TIME_SCORE * (int)Clock.TimeRemaining, Scoring.score);
        Assert.Equal(Scoring.score, SaveDataManager.Instance.GetHighScores(1));
        Assert.Contains("SE/hikari_4_SE_clear", output.ToString());

        // 4.1 s later the hero stands on the stair, and the game-over, review and black canvases
        // show with time stopped.
        Wait(4.1f);
        Near(Find("stair").transform.position, Find("Hero").transform.position, 0.1f);
        Assert.True(On("GameOverMenuUI") && On("ReviewUI") && On("BlackScreen"));
        Assert.Equal(0, Time.timeScale);

        Find("PauseManager").SendMessage("OnBacktoTitle");
        Wait(0.1f);
        Assert.Equal("FirstScene", Engine.Scene);
        // Back on the select screen, the second slot, locked with fresh data, is now open.
        Assert.Equal("Sprites/UI/StageSelect/question", SpriteOf("select_1"));
    }
}
