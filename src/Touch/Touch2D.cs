/*
 * Reports presses and releases of the primary mouse button that hit this object's 2D collider,
 * emitting the hit point with z 0. A release counts only if its press also hit this object,
 * tracked by the shared isTouch flag; both subscriptions are disposed with the GameObject.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace UnityGame.Touch
{
    public class Touch2D : MonoBehaviour, IObservableTouchDown, IObservableTouchUp
    {
        private Subject<Vector3> _StreamTouchDown = new Subject<Vector3>();
        private Subject<Vector3> _StreamTouchUp = new Subject<Vector3>();

        private void Start()
        {
            bool isTouch = false;

            // A miss leaves collider null, so nothing is emitted and the flag stays unset.
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .Select(_ => Camera.main.ScreenPointToRay(Input.mousePosition))
                .Select(ray => Physics2D.Raycast(ray.origin, ray.direction))
                .Where(hit => hit.collider?.gameObject == gameObject)
                .Do(_ => isTouch = true)
                .Subscribe(hit => _StreamTouchDown.OnNext(hit.point))
                .AddTo(gameObject);

            // The flag is cleared before the raycast, so a release off the object still ends the
            // press.
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0))
                .Where(_ => isTouch)
                .Do(_ => isTouch = false)
                .Select(_ => Camera.main.ScreenPointToRay(Input.mousePosition))
                .Select(ray => Physics2D.Raycast(ray.origin, ray.direction))
                .Where(hit => hit.collider?.gameObject == gameObject)
                .Subscribe(hit => _StreamTouchUp.OnNext(hit.point))
                .AddTo(gameObject);
        }

        public IObservable<Vector3> OnTouchDown() => _StreamTouchDown;
        public IObservable<Vector3> OnTouchUp() => _StreamTouchUp;
    }
}
