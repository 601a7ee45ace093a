/*
 * Lists the game's status values, numbered in order from Init through Cleanup.
 */
namespace UnityGame.App
{
    /// <summary>
    /// ゲームのステイタス
    /// </summary>
    public enum GameStatus
    {
        Init = 0,
        Top = 1,
        Setup = 2,
        Play = 3,
        GameOver = 4,
        Continue = 5,
        Cleanup = 6,
    }
}
