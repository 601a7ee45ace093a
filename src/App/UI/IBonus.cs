/*
 * Exposes separate streams signalling when a reward video starts and completes.
 */
using UniRx;

namespace UnityGame.App.UI
{
    /// <summary>
    /// 動画報酬
    /// </summary>
    public interface IBonus
    {
        UniRx.IObservable<Unit> OnStartVideo();

        UniRx.IObservable<Unit> OnCompleteVideo();
    }
}
