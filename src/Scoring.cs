/*
 * Holds run-wide game state in static fields (level, lives, score, high score and a high-speed
 * flag) and updates the heart and number displays when lives or score change. Lives are capped at
 * MAX_LIFE, which is 1, and floored at 0. The high score is written to storage, per level, only
 * when SetHighScore is called.
 */
using UnityEngine;


public class Scoring : MonoBehaviour
{
    /// <summary>
    /// Set by the stage select screen before the game scene loads, and used as the high-score
    /// storage key.
    /// </summary>
    public static int level = 1;
    public static int lives = 1;
    public const int STAGE_SCORE = 100;
    public const int TIME_SCORE = 10;
    private const int MAX_LIFE = 1;

    /// <summary>
    /// Restarts the game.
    /// </summary>
    public static void Restart()
    {
        // Only score and lives are reset; level, hiscore and keys keep their values.
        Scoring.score = 0;
        Scoring.lives = 1;
    }

    /// <summary>
    /// Increases the life and life gui.
    /// </summary>
    public static void IncreaseLife()
    {
        // With the cap at 1, a heart is drawn only when lives goes from 0 to 1, at heart index 0.
        // From 1, lives reaches 2 and is clamped back with no display change.
        Scoring.lives++;
        if (Scoring.lives > Scoring.MAX_LIFE)
        {
            Scoring.lives = Scoring.MAX_LIFE;
        }else{
            GameGUIScript.IncreaseHeart (Scoring.lives - 1);    // Gui表示
        }
    }

    /// <summary>
    /// Decreases the life and life gui.
    /// </summary>
    public static void DecreaseLife()
    {
        // From 1, lives drops to 0 and one heart is removed. From 0, it would reach -1, is clamped
        // to 0, and no heart is touched.
        Scoring.lives--;
        if (Scoring.lives < 0)
        {
            Scoring.lives = 0;
        }
        else {
            bool check = GameGUIScript.DecreaseHeart();
            if (check == false)
            {
                Debug.Log("Destroy Fail");
            }
        }
    }

    /// <summary>
    /// Lifes the fill gui.
    /// </summary>
    public static void FillLife()
    {
        // Draws hearts at indices 0 to lives - 1.
        for (int i = 0; i < Scoring.lives; i ++)
        {
            GameGUIScript.IncreaseHeart(i);   // Gui表示
        }
    }

    public static int score = 0;
    public static int keys = 0;

    public static int hiscore = 0;

    /// <summary>
    /// Increases the score.
    /// </summary>
    /// <param name='points'>
    /// Points.
    /// </param>
    public static void IncreaseScore(int points,bool sePlay)
    {
        Scoring.score += points;
        //宝取得音
        SoundManager soundManager = SoundManager.GetInstance();
            if(sePlay){
                        soundManager.playSE(soundManager.GetSoundFileName((int)SoundState.Score));
            }
		// Score digits are redrawn on every call. The high-score display follows while score
		// exceeds hiscore, but hiscore itself changes only in SetHighScore.
		NumberingScript.GetOneDigit (Scoring.score, "number", "ScoreObject", "number_");

        if (score > hiscore)
        {
            NumberingScript.GetOneDigit(Scoring.score, "number_y", "HighScoreObject", "hiscore_");
        }

	}

    public static void GetKey()
    {
        GameGUIScript.GetKey();
    }

    //ハイスコア更新
    public static void SetHighScore() {
		// Stores the new best both in memory and under the current level's key.
		if (score > hiscore) {
			hiscore = score;
            SaveDataManager.Instance.SaveHighScores(score,level);
		}
    }

    public static void SetHighSpeed(bool state) {
        highSpeed = state;
    }

    public static bool GetHighSpeed() {
        return highSpeed;
    }
    private static bool highSpeed;
}
