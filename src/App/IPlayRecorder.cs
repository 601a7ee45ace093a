/*
 * Declares a contract for handing over the game's play record data.
 */
namespace UnityGame.App
{
    /// <summary>
    /// ゲームの記録の受け渡し
    /// </summary>
    public interface IPlayRecorder
    {
        PlayRecorderData GetPlayRecord();
    }
}
