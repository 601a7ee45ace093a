/*
 * Publishes the body's world position as a Vector2 stream on each _Update step. Code holding an
 * IObservablePosition, such as the generator that records where the doll died, can read it from
 * there.
 */
#pragma warning disable 0649
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Utility;

namespace UnityGame.App
{
    /// <summary>
    /// 人形の胴体
    /// </summary>
    public class DollBody : ActionBase, IObservablePosition
    {
        private ReactiveProperty<Vector2> _StreamPosition = new ReactiveProperty<Vector2>();

        public IObservable<Vector2> OnPosition()
        {
            return _StreamPosition;
        }

        private void Start()
        {
            _Update = () =>
            {
                _StreamPosition.Value = transform.position;
            };
        }
    }
}
