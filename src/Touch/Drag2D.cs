using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace UnityGame.Touch
{
    /// <summary>
    /// A press on this object's collider starts a drag; moves while held give OnDrag and the release
    /// gives OnDragEnd, all as world positions.
    /// </summary>
    public class Drag2D : MonoBehaviour, IObservableDragStart, IObservableDrag, IObservableDragEnd
    {
        private Subject<Vector3> _StreamDragStart = new Subject<Vector3>();
        private Subject<Vector3> _StreamDrag = new Subject<Vector3>();
        private Subject<Vector3> _StreamDragEnd = new Subject<Vector3>();

        private void Start()
        {
            bool isDrag = false;

            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .Select(_ => Camera.main.ScreenPointToRay(Input.mousePosition))
                .Select(ray => Physics2D.Raycast(ray.origin, ray.direction))
                .Where(hit => hit.collider?.gameObject == gameObject)
                .Do(_ => isDrag = true)
                .Subscribe(hit => _StreamDragStart.OnNext(hit.point))
                .AddTo(gameObject);

            // Only the press is tested against the collider; after it the pointer is followed
            // wherever it goes.
            this.UpdateAsObservable()
                .Where(_ => isDrag)
                .Where(_ => Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
                .Select(_ => (Vector2)Camera.main.ScreenPointToRay(Input.mousePosition).origin)
                .Subscribe(pos => _StreamDrag.OnNext(pos))
                .AddTo(gameObject);

            this.UpdateAsObservable()
                .Where(_ => isDrag)
                .Where(_ => Input.GetMouseButtonUp(0))
                .Do(_ => isDrag = false)
                .Select(_ => (Vector2)Camera.main.ScreenPointToRay(Input.mousePosition).origin)
                .Subscribe(pos => _StreamDragEnd.OnNext(pos))
                .AddTo(gameObject);
        }

        public IObservable<Vector3> OnDragStart() => _StreamDragStart;
        public IObservable<Vector3> OnDrag() => _StreamDrag;
        public IObservable<Vector3> OnDragEnd() => _StreamDragEnd;
    }
}
