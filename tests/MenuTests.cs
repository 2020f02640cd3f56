/*
 * Presses the pause-menu and review buttons by sending their messages to PauseManager. It then
 * checks the game state, the canvases shown, the time scale and the scene loaded.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    private static void Press(string button) => Find("PauseManager").SendMessage(button);

    [Fact]
    public void PauseStopsThePlayAndResumeGoesOn()
    {
        Stage(1);
        float timeLeft = Find("GUI").GetComponent<TimeManagement>().TimeRemaining;
        Press("OnPause");
        Assert.Equal(GameState.Puase, GameStateScript.state);
        Assert.True(On("PauseMenuUI") && On("BlackScreen"));
        // Three paused seconds must leave the clock untouched.
        Wait(3);
        Assert.Equal(timeLeft, Find("GUI").GetComponent<TimeManagement>().TimeRemaining);

        Press("OnPause");
        Assert.Equal(GameState.GamePlay, GameStateScript.state);
        Assert.False(On("PauseMenuUI") || On("BlackScreen"));
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData("OnBacktoTitle", "FirstScene")]
    [InlineData("OnGameOverResume", "FirstGUIScene")]
    public void BackToTitleAndRetryLoadTheirScenes(string button, string scene)
    {
        Stage(1);
        Press("OnPause");
        Press(button);
        // Two frames let the load finish. The output must then hold exactly two [scene] lines: one
        // for Stage's load and one for the button's.
        Wait(0.04f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(scene, Engine.Scene);
        Assert.Equal(2, output.ToString().Split('\n').Count(line => line.StartsWith("[scene]")));
    }

    [Theory]
    [InlineData("OnReviewYes", true)]
    [InlineData("OnReviewNo", false)]
    public void ReviewYesOpensTheStorePageAndNoClosesThePrompt(string button, bool opened)
    {
        Stage(1);
        // The prompt is turned on by hand so each answer has something to close. Only Yes may
        // print the store link.
        Find("ReviewUI").GetComponent<Canvas>().enabled = true;
        Press(button);
        Assert.Equal(opened, output.ToString().Contains("[open URL] https://play.google.com/store/apps/details?id=jp.meldano.kosotto"));
        Assert.False(On("ReviewUI") || On("BlackScreen"));
    }
}
