/*
 * Lists the result screen states, with None as the zero value.
 */
namespace UnityGame.App
{
    /// <summary>
    /// リザルトのステイタス
    /// </summary>
    public enum ResultStatus
    {
        None = 0,
        GameOver = 1,
        Continue = 2,
        Ranking = 3,
        Review = 4,
        Result = 5,
    }
}
