/*
 * Moves its object rightward at _Speed units per second through the inherited _Update step, and
 * publishes the resulting position as an IObservablePosition stream.
 */
#pragma warning disable 0649
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityGame.Core;
using UnityGame.Utility;

namespace UnityGame.App.Develop
{
    /// <summary>
    /// 人形テスト
    /// </summary>
    public class StageTestDoll : ActionBase, IObservablePosition
    {
        [SerializeField] private float _Speed = 1f;

        private ReactiveProperty<Vector2> _StreamPosition = new ReactiveProperty<Vector2>();

        private void Start()
        {
            _Update = () =>
            {
                transform.AddPositionX(_Speed * Time.deltaTime);
                
                // Assigning to the ReactiveProperty converts the position to Vector2, dropping z,
                // and notifies subscribers only when the value has changed.
                _StreamPosition.Value = transform.position;
            };
        }

        public IObservable<Vector2> OnPosition()
        {
            return _StreamPosition;
        }
    }
}
