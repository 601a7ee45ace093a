/*
 * Exposes a stream of Vector2 positions for subscribers to observe.
 */
using UnityEngine;

namespace UnityGame.App
{
    public interface IObservablePosition
    {
        UniRx.IObservable<Vector2> OnPosition();
    }
}
