// Stand-in for UniRx's triggers: hidden components that turn the engine's messages into streams.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly List<IDisposable> _Disposables = new List<IDisposable>();
        internal void Add(IDisposable d) => _Disposables.Add(d);
        void OnDestroy() { foreach (var d in _Disposables) d.Dispose(); _Disposables.Clear(); }
    }

    public class ObservableUpdateTrigger : MonoBehaviour
    {
        /// <summary>
        /// These subjects, like the others here, are not completed when the GameObject is
        /// destroyed, whereas UniRx's triggers complete their streams in OnDestroy.
        /// </summary>
        internal readonly Subject<Unit> Stream = new Subject<Unit>();
        void Update() => Stream.OnNext(Unit.Default);
    }

    public class ObservableFixedUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> Stream = new Subject<Unit>();
        void FixedUpdate() => Stream.OnNext(Unit.Default);
    }

    public class ObservableTrigger2DTrigger : MonoBehaviour
    {
        internal readonly Subject<Collider2D> Enter = new Subject<Collider2D>();
        internal readonly Subject<Collider2D> Exit = new Subject<Collider2D>();
        void OnTriggerEnter2D(Collider2D other) => Enter.OnNext(other);
        void OnTriggerExit2D(Collider2D other) => Exit.OnNext(other);
    }

    public class ObservableCollision2DTrigger : MonoBehaviour
    {
        internal readonly Subject<Collision2D> Enter = new Subject<Collision2D>();
        void OnCollisionEnter2D(Collision2D collision) => Enter.OnNext(collision);
    }

    public static class ObservableTriggerExtensions
    {
        static T Get<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

        public static IObservable<Unit> UpdateAsObservable(this Component component) => Get<ObservableUpdateTrigger>(component.gameObject).Stream;
        public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject) => Get<ObservableUpdateTrigger>(gameObject).Stream;
        public static IObservable<Unit> FixedUpdateAsObservable(this Component component) => Get<ObservableFixedUpdateTrigger>(component.gameObject).Stream;
        public static IObservable<Collider2D> OnTriggerEnter2DAsObservable(this Component component) => Get<ObservableTrigger2DTrigger>(component.gameObject).Enter;
        public static IObservable<Collider2D> OnTriggerExit2DAsObservable(this Component component) => Get<ObservableTrigger2DTrigger>(component.gameObject).Exit;
        public static IObservable<Collision2D> OnCollisionEnter2DAsObservable(this Component component) => Get<ObservableCollision2DTrigger>(component.gameObject).Enter;
    }
}
