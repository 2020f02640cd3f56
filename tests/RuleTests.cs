/*
 * Checks single rules, mostly without a stage: the cleared-table string round trip, when a high
 * score is kept, the shape of every map, each monster type's turn, a delayed sound and the digit
 * order of count-down numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void ClearedTableSurvivesTheRoundTripThroughItsString()
    {
        // Every level from 1 to MAX_LEVEL is a key, with every third level set to 1, so the string
        // carries both values.
        Dictionary<int, int> table = Enumerable.Range(1, LevelBrick.MAX_LEVEL).ToDictionary(l => l, l => l % 3 == 0 ? 1 : 0);
        ConvertDictionary convert = new ConvertDictionary();
        Assert.Equal(table, convert.GetDict(convert.GetLine(table)));
    }

    [Fact]
    public void HighScoreIsKeptOnlyWhenBeaten()
    {
        Scoring.level = 4;
        Scoring.hiscore = 300;
        Scoring.score = 200;
        Scoring.SetHighScore();
        Assert.Equal(300, Scoring.hiscore);
        // Save data are fresh for each test, so reading 0 shows the losing score was never
        // written.
        Assert.Equal(0, SaveDataManager.Instance.GetHighScores(4));
        Scoring.score = 400;
        Scoring.SetHighScore();
        Assert.Equal(400, Scoring.hiscore);
        Assert.Equal(400, SaveDataManager.Instance.GetHighScores(4));
    }

    [Fact]
    public void EveryMapIsFramedAndHoldsAHeroAKeyAndATreasureWithTheStairBehindIt()
    {
        LevelBrick.SetLevel();
        for (int level = 1; level <= LevelBrick.MAX_LEVEL; level++)
        {
            int[][] map = LevelBrick.GetLevel(level);
            int size = map.Length, last = size - 1;
            // Each map must be square, 3 to 18 cells a side, with its whole outer ring coded 1 or
            // 2.
            Assert.InRange(size, 3, 18);
            Assert.All(map, row => Assert.Equal(size, row.Length));
            Assert.All(Enumerable.Range(0, size), i => Assert.All(new[] { map[0][i], map[last][i], map[i][0], map[i][last] },
                cell => Assert.True(cell == 1 || cell == 2, "stage " + level + " is not framed")));
            int[] cells = map.SelectMany(row => row).ToArray();
            Assert.Equal(1, cells.Count(c => c == 3));
            Assert.Equal(1, cells.Count(c => c == 4));
            Assert.Equal(1, cells.Count(c => c == 19));
            Assert.Contains(5, cells);
            (int r, int c) = Enumerable.Range(0, size * size).Select(i => (i / size, i % size)).First(p => map[p.Item1][p.Item2] == 19);
            int[][] around = { new[] { -1, 0 }, new[] { 1, 0 }, new[] { 0, -1 }, new[] { 0, 1 } };
            // Of those neighbours, the ones coded neither 1 nor 2 must be exactly one, coded 4.
            int[] open = around.Where(d => map[r + d[0]][c + d[1]] != 1 && map[r + d[0]][c + d[1]] != 2).Select(d => map[r + d[0]][c + d[1]]).ToArray();
            Assert.Equal(new[] { 4 }, open);
        }
    }

    [Theory]
    [InlineData(7, new[] { 0, 0, 0 }, TurnState.TurnRight)]
    [InlineData(7, new[] { 1, 1, 0 }, TurnState.TurnLeft)]
    [InlineData(7, new[] { 0, 1, 0 }, TurnState.Straight)]
    [InlineData(10, new[] { 0, 0, 0 }, TurnState.TurnLeft)]
    [InlineData(10, new[] { 1, 0, 1 }, TurnState.TurnRight)]
    [InlineData(10, new[] { 2, 1, 1 }, TurnState.TurnOver)]
    [InlineData(13, new[] { 0, 0, 0 }, TurnState.Straight)]
    [InlineData(16, new[] { 2, 0, 0 }, TurnState.TurnOver)]
    public void EachPatrolTurnsAsItsRuleSays(int monster, int[] block, TurnState expected)
    {
        // A bare object carries only the behaviour, so each monster code's rule is tested apart
        // from any stage.
        MonsterBehaviour behaviour = new GameObject("Enemy").AddComponent<MonsterBehaviour>();
        behaviour.SetBehaviourByMonsterType(monster);
        Assert.Equal(expected, behaviour.GetNextState(block));
    }

    [Fact]
    public void SoundEffectWaitsOutItsDelay()
    {
        Stage(1);
        SoundManager sound = SoundManager.GetInstance();
        // Played with a 1 s delay, the sound must not print at once but must print within 1.1 s of
        // frames.
        sound.playSE(sound.GetSoundFileName((int)SoundState.Heart), 1);
        Assert.DoesNotContain("SE/hikari_4_SE_heart", output.ToString());
        Wait(1.1f);
        Assert.Contains("SE/hikari_4_SE_heart", output.ToString());
    }

    [Fact]
    public void CountDownPutsTheLastDigitRightmostAsTheScoreDoes()
    {
        Stage(1);
        // SoundManager only hosts the coroutine. For 12, number_0 gets 2 and number_1 gets 1, so
        // slot 0 holds the ones digit.
        SoundManager.GetInstance().StartCoroutine(NumberingScript.CountDownAnimation(12, "number", "ScoreObject", "number_", 2));
        Wait(1);
        Assert.Equal("Sprites/UI/Number/number_2", SpriteOf("number_0"));
        Assert.Equal("Sprites/UI/Number/number_1", SpriteOf("number_1"));
    }
}
