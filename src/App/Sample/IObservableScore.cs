/*
 * Exposes a stream of integer scores for subscribers to observe.
 */
namespace UnityGame.App.Sample
{
    public interface IObservableScore
    {
        UniRx.IObservable<int> GetScore();
    }
}
