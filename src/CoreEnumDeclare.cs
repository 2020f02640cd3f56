/*---------------------------------------------
 * ほぼ全ソースコードで使うかもしれないEnumの宣言ファイル
 * 1ファイルにまとめておけば見つけやすいと考え、
 * やむを得なく作成。
 * ---------------------------------------------*/

public enum GameState
{
    /// <summary>
    /// Values count up from 0 in declaration order, so GamePlay is 3.
    /// </summary>
    Intro = 0, PressStart, StartingPlay, GamePlay, Dying, GameOver, Clear, Puase,Invincible,SceneTransisioning
};

/// <summary>
/// TurnState and SoundEnding also take values from 0 in declaration order.
/// </summary>
public enum TurnState
{
	TurnLeft,TurnRight,TurnOver,Straight
};

public enum SoundEnding{
	FootLeft,FootRight,Treasure,
};
