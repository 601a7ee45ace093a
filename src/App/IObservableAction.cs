/*
 * Exposes leg actions as a stream and gimmick names as a Subject.
 */
using UniRx;

namespace UnityGame.App
{
    public interface IObservableAction
    {
        UniRx.IObservable<LegType> OnActionLeg();

        Subject<string> OnGimmick();
    }
}
