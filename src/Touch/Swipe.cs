/*
 * Turns a press and release of the primary mouse button into four direction streams. A release
 * within ThresholdSenconds of the press and at least ThresholdDistance away counts as a swipe, and
 * the dominant axis and its sign pick the stream.
 */
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace UnityGame.Touch
{
    public class Swipe : MonoBehaviour, IObservableSwipeUp, IObservableSwipeDown, IObservableSwipeRight, IObservableSwipeLeft
    {
        [SerializeField] private float ThresholdSenconds = 1f;
        [SerializeField] private float ThresholdDistance = 100f;

        private Subject<Unit> _StreamSwipeLeft = new Subject<Unit>();
        private Subject<Unit> _StreamSwipeRight = new Subject<Unit>();
        private Subject<Unit> _StreamSwipeDown = new Subject<Unit>();
        private Subject<Unit> _StreamSwipeUp = new Subject<Unit>();

        private void Start()
        {
            var begin = this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .Select(_ => Input.mousePosition);

            // Observable.Timer is cold, so each press gets a fresh window; a release after it
            // emits nothing, and Take(1) keeps only the first release.
            var end = this.UpdateAsObservable()
                .TakeUntil(Observable.Timer(System.TimeSpan.FromSeconds(ThresholdSenconds)))
                .Where(_ => Input.GetMouseButtonUp(0))
                .Select(_ => Input.mousePosition)
                .Take(1);

            // The vector is press minus release, pointing against the motion: press (500,300),
            // release (300,320) gives (200,-20), a left swipe; squared lengths are compared, so
            // 100 becomes 10000.
            var swipe = begin
                .SelectMany(startPos => end.Select(endPos => startPos - endPos))
                .Where(v => v.sqrMagnitude >= ThresholdDistance * ThresholdDistance);

            // Equal x and y magnitudes count as horizontal, and each of the four chains subscribes
            // to the input separately.
            swipe
                .Where(v => Mathf.Abs(v.x) >= Mathf.Abs(v.y))
                .Where(v => v.x >= 0f)
                .Subscribe(_ => _StreamSwipeLeft.OnNext(Unit.Default));

            swipe
                .Where(v => Mathf.Abs(v.x) >= Mathf.Abs(v.y))
                .Where(v => v.x < 0f)
                .Subscribe(_ => _StreamSwipeRight.OnNext(Unit.Default));

            swipe
                .Where(v => Mathf.Abs(v.x) < Mathf.Abs(v.y))
                .Where(v => v.y >= 0f)
                .Subscribe(_ => _StreamSwipeDown.OnNext(Unit.Default));

            swipe
                .Where(v => Mathf.Abs(v.x) < Mathf.Abs(v.y))
                .Where(v => v.y < 0f)
                .Subscribe(_ => _StreamSwipeUp.OnNext(Unit.Default));
        }

        public IObservable<Unit> OnSwipeLeft() => _StreamSwipeLeft;
        public IObservable<Unit> OnSwipeRight() => _StreamSwipeRight;
        public IObservable<Unit> OnSwipeDown() => _StreamSwipeDown;
        public IObservable<Unit> OnSwipeUp() => _StreamSwipeUp;
    }
}
