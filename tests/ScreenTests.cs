/*
 * Runs the splash and the stage-select screen. It checks the splash's switch to the select screen
 * and which stages show as cleared, open or locked. It also covers the page arrows, taps that
 * enter a stage, the title animation's timing and save data that outlive a restart.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests : Play
{
    private static void SelectScreen()
    {
        Engine.LoadScene("FirstScene");
        Wait(0.1f);
    }

    [Fact]
    public void SplashAnimationEventLoadsTheSelectScreen()
    {
        Engine.LoadScene("Splash");
        // At 0.9 s the splash is still up; by 1.1 s the select screen has loaded.
        Wait(0.9f);
        Assert.Equal("Splash", Engine.Scene);
        Wait(0.2f);
        Assert.Equal("FirstScene", Engine.Scene);
    }

    [Fact]
    public void FreshDataOpensStageOneOnlyAndAClearedStageShowsItsTreasureAndOpensTheNext()
    {
        SelectScreen();
        Assert.Equal("Sprites/UI/StageSelect/question", SpriteOf("select_0"));
        // select_0 to select_5 are the page's six slots. With fresh data only the first is open.
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal("Sprites/UI/StageSelect/lock", SpriteOf("select_" + i)));

        SaveDataManager.Instance.SetData(1, 1);
        SelectScreen();
        Assert.Equal("Sprites/Item/treasure/treasure1_1", SpriteOf("select_0"));
        Assert.Equal("Sprites/UI/StageSelect/question", SpriteOf("select_1"));
        Assert.Equal("Sprites/UI/StageSelect/lock", SpriteOf("select_2"));
    }

    [Fact]
    public void PageTurnsRightOnlyWhenItsLastStageIsCleared()
    {
        SelectScreen();
        // Before any clear, neither the arrow key nor the button turns the page: number_1 stays at
        // 1 and the button is inactive.
        Engine.PressKey("right");
        Find("SelectScreen").SendMessage("OnRightButton");
        Wait(0.02f);
        Assert.Equal("Sprites/UI/Number/number_1", SpriteOf("number_1"));
        Assert.False(Find("RightButton").GetComponent<Button>().interactable);

        // Clearing stages 1 to 6 lets the button turn at once to page 2, where only the first slot
        // is open. The arrow keys then turn back and forth.
        for (int level = 1; level <= 6; level++)
        {
            SaveDataManager.Instance.SetData(level, 1);
        }
        Find("SelectScreen").SendMessage("OnRightButton");
        Assert.Equal("Sprites/UI/Number/number_2", SpriteOf("number_1"));
        Assert.Equal("Sprites/UI/StageSelect/question", SpriteOf("select_0"));
        Assert.Equal("Sprites/UI/StageSelect/lock", SpriteOf("select_1"));
        Engine.PressKey("left");
        Wait(0.02f);
        Assert.Equal("Sprites/UI/Number/number_1", SpriteOf("number_1"));
        Engine.PressKey("right");
        Wait(0.02f);
        Assert.Equal("Sprites/UI/Number/number_2", SpriteOf("number_1"));
    }

    [Fact]
    public void TapOnAnOpenStageEntersItAndOnALockedOneDoesNothing()
    {
        SaveDataManager.Instance.SaveHighScores(250, 1);
        SelectScreen();
        // Only a high score is saved, so the tap at (0, 1.35) must leave the select screen loaded.
        Engine.Tap(0, 1.35f);
        Wait(1);
        Assert.Equal("FirstScene", Engine.Scene);

        // Level is zeroed, so reading 1 after the tap at (-3, 1.35) shows the tap set it, along
        // with the saved 250 as the high score.
        Scoring.level = 0;
        Engine.Tap(-3, 1.35f);
        Wait(0.1f);
        Assert.Equal(1, Scoring.level);
        Assert.Equal(250, Scoring.hiscore);
        Wait(0.5f);
        Assert.Equal("FirstGUIScene", Engine.Scene);
    }

    [Fact]
    public void TitleHeroWalksRightTurnsUpAtTheWallAndFadesAndSlimesFollowFrom48Seconds()
    {
        SelectScreen();
        // Counted from the load (0.1 s): the hero is near x = -3 at 10.1 s, higher up and fading
        // at 29.1 s, and gone at 31.1 s. There is no slime at 47.9 s, one at 48.1 s and two at
        // 51.6 s.
        Wait(10);
        Assert.InRange(Find("Hero").transform.position.x, -3.1f, -2.9f);
        Wait(19);
        Assert.True(Find("Hero").transform.position.y > -3.5f);
        Assert.True(Find("Hero").GetComponent<SpriteRenderer>().color.a < 1);
        Wait(2);
        Assert.Null(Find("Hero"));

        Wait(16.8f);
        Assert.Null(Find("slimmerFirstScene(Clone)"));
        Wait(0.2f);
        Assert.Single(Engine.Objects, o => o.name == "slimmerFirstScene(Clone)");
        Wait(3.5f);
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "slimmerFirstScene(Clone)"));
    }

    [Fact]
    public void ClearedStagesAndHighScoresSurviveARestart()
    {
        SaveDataManager.Instance.SetData(1, 1);
        SaveDataManager.Instance.SaveHighScores(1740, 1);
        // Restart drops the save-data singleton, so the checks below read the values back from the
        // PlayerPrefs file.
        Restart();
        SelectScreen();
        Assert.Equal("Sprites/Item/treasure/treasure1_1", SpriteOf("select_0"));
        Assert.Equal("Sprites/UI/StageSelect/question", SpriteOf("select_1"));
        // Slot 0 holds the ones digit, so 0, 4, 7, 1 reads 1740.
        Assert.Equal(new[] { "0", "4", "7", "1" },
            Enumerable.Range(0, 4).Select(i => SpriteOf("highscore_0_" + i).Substring("Sprites/UI/Number/number_".Length)));
    }
}
