/*
 * Drives stage 1 into the two ways the hero dies, a monster's touch or the clock running out, and
 * checks what follows: the grave sprite and death sound, a respawn while a life is left, and with
 * none left the continue prompt or the game-over menu. Both continue answers are followed through
 * the ad services, whose calls print to the captured output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DangerTests : Play
{
    private static TimeManagement Clock => Find("GUI").GetComponent<TimeManagement>();

    /// <summary>
    /// Puts the hero on the monster's centre and runs one frame (0.02 s at 50 frames a second),
    /// which lets the frame loop see the two boxes overlap and send the trigger.
    /// </summary>
    private static void MeetMonster()
    {
        Find("Hero").transform.position = Find("Enemy").transform.position;
        Wait(0.02f);
    }

    [Fact]
    public void MonsterPatrolsKeepingTheWallOnItsRight()
    {
        Stage(1);
        // Cells are 0.8 apart, so the spawn is Cell(7, 3) = (2.4, -5.6). The later checks sit half
        // a cell (0.4) off a cell centre, where the monster is between cells.
        Near(Cell(7, 3), Find("Enemy").transform.position, 0.05f);
        Wait(6.2f);
        Near(new Vector3(Cell(7, 5).x, Cell(7, 5).y - 0.4f, 0), Find("Enemy").transform.position, 0.1f);
        Wait(5);
        Near(new Vector3(Cell(9, 5).x - 0.4f, Cell(9, 5).y, 0), Find("Enemy").transform.position, 0.2f);
    }

    [Fact]
    public void MonsterTouchingTheHeroKillsIt()
    {
        Stage(1);
        MeetMonster();
        Assert.Equal(GameState.Dying, GameStateScript.state);
        Assert.Equal(GameStateScript.DeathReason.ENEMY, Find("GameManager").GetComponent<GameStateScript>().deathReason);
        Assert.Equal("Sprites/Item/grave", SpriteOf("Hero"));
        Assert.Contains("SE/hikari_4_SE_die", output.ToString());
    }

    [Fact]
    public void WithALifeLeftTheHeroRespawnsWithTheClockRestarted()
    {
        Stage(1);
        // Five seconds pass first, so that reading 180 after the respawn shows the clock was put
        // back rather than never started.
        Wait(5);
        MeetMonster();
        Wait(1.6f);
        Assert.Equal(GameState.GamePlay, GameStateScript.state);
        Assert.Equal(0, Scoring.lives);
        Assert.False(Find("life_0").GetComponent<SpriteRenderer>().enabled);
        Near(Cell(5, 1), Find("Hero").transform.position);
        Assert.Equal(180, Clock.TimeRemaining);
        // Two seconds later it must read 178, so the restarted clock is running.
        Wait(2);
        Assert.Equal(178, Clock.TimeRemaining);
    }

    [Theory]
    [InlineData(GameStateScript.DeathReason.ENEMY, "AskShowAdUI", "GameOverMenuUI")]
    [InlineData(GameStateScript.DeathReason.TIMESUP, "GameOverMenuUI", "AskShowAdUI")]
    public void WithNoLifeLeftAnEnemyOffersAContinueAndTimeUpEndsTheGame(GameStateScript.DeathReason reason, string shown, string hidden)
    {
        Stage(1);
        Scoring.lives = 0;
        if (reason == GameStateScript.DeathReason.ENEMY)
        {
            MeetMonster();
        }
        else
        {
            // With one second left, 50 frames run the clock out.
            Clock.setRemainingTime(1);
            Wait(1);
        }
        Assert.Equal(reason, Find("GameManager").GetComponent<GameStateScript>().deathReason);
        Wait(1.6f);
        Assert.True(On(shown) && On("BlackScreen"));
        Assert.False(On(hidden) || On("MobileSingleStickControl(UI)"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ClockCountsDownTurnsRedWithTheAlertAtThirtySecondsAndTimeUpKills()
    {
        Stage(1);
        Wait(1);
        Assert.Equal(new[] { "2", "0", "9", "5" }, new[] { "minute_0", "minute_1", "seconds_0", "seconds_1" }
            .Select(n => SpriteOf(n).Substring("Sprites/UI/Number/number_".Length)));
        Assert.DoesNotContain("SE/hikari_4_SE_alert", output.ToString());
        Clock.setRemainingTime(31);
        Wait(1);
        Assert.Contains("SE/hikari_4_SE_alert", output.ToString());
        Assert.Equal(0, Find("TIME").GetComponent<SpriteRenderer>().color.g);
        Clock.setRemainingTime(1);
        Wait(1);
        Assert.Equal(GameState.Dying, GameStateScript.state);
        Assert.Equal("Sprites/Item/grave", SpriteOf("Hero"));
    }

    [Fact]
    public void ContinueYesPlaysTheVideoAndTheHeroPlaysOnInvincibleUntilItMoves()
    {
        Stage(1);
        Scoring.lives = 0;
        Wait(5);
        MeetMonster();
        // The monster is removed so the hero is not killed again on the same spot once play
        // resumes.
        Object.Destroy(Find("Enemy"));
        Wait(1.6f);
        float timeLeft = Clock.TimeRemaining;
        // The adstir Show completes and closes the video before it returns, so the state can be
        // checked without running frames.
        Find("PauseManager").SendMessage("OnShowAdYes");
        Assert.Contains("[adstir] blank video shown", output.ToString());
        Assert.Equal(GameState.GamePlay, GameStateScript.state);
        Assert.False(On("AskShowAdUI") || On("BlackScreen"));
        Assert.Equal(1, Time.timeScale);
        // While the hero stands still the clock holds at timeLeft. Holding the stick for 1.1 s
        // ends the invincibility and costs exactly one second.
        Wait(2);
        Assert.True(Find("Hero").GetComponent<PlayerScript>().GetInvincible());
        Assert.Equal(timeLeft, Clock.TimeRemaining);

        Engine.HoldAxis("Horizontal", -1);
        Wait(1.1f);
        Assert.False(Find("Hero").GetComponent<PlayerScript>().GetInvincible());
        Assert.Equal(timeLeft - 1, Clock.TimeRemaining);
    }

    [Fact]
    public void ContinueNoShowsTheGameOverMenu()
    {
        Stage(1);
        Scoring.lives = 0;
        MeetMonster();
        Wait(1.6f);
        Find("PauseManager").SendMessage("OnShowAdNo");
        Assert.Contains("[nend] blank interstitial shown", output.ToString());
        Assert.True(On("GameOverMenuUI"));
        Assert.False(On("AskShowAdUI"));
    }
}
