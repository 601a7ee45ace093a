// Stand-in for UniRx (Reactive Extensions for Unity): streams, subjects, reactive properties and the operators the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UniRx
{
    public interface IObserver<T>
    {
        void OnNext(T value);
        void OnError(Exception error);
        void OnCompleted();
    }

    public interface IObservable<T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;
        public bool Equals(Unit other) => true;
    }

    public enum FrameCountType { Update }

    internal sealed class Disposable : IDisposable
    {
        Action _Dispose;
        public Disposable(Action dispose) { _Dispose = dispose; }
        public void Dispose() { var d = _Dispose; _Dispose = null; d?.Invoke(); }
        public static readonly IDisposable Empty = new Disposable(null);
    }

    internal sealed class AnonymousObserver<T> : IObserver<T>
    {
        readonly Action<T> _Next;
        readonly Action<Exception> _Error;
        readonly Action _Completed;
        public AnonymousObserver(Action<T> next, Action<Exception> error = null, Action completed = null) { _Next = next; _Error = error; _Completed = completed; }
        public void OnNext(T value) => _Next?.Invoke(value);
        public void OnError(Exception error) { if (_Error != null) _Error(error); else throw error; }
        public void OnCompleted() => _Completed?.Invoke();
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> _Subscribe;
        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe) { _Subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => _Subscribe(observer) ?? Disposable.Empty;
    }

    /// <summary>Sends each value to the observers subscribed at that moment.</summary>
    public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        sealed class Entry { public IObserver<T> Observer; public bool Live = true; }
        List<Entry> _Observers = new List<Entry>();
        bool _Stopped;

        public bool HasObservers => _Observers != null && _Observers.Any(e => e.Live);

        public void OnNext(T value)
        {
            if (_Stopped || _Observers == null) return;
            foreach (var e in _Observers.ToArray()) if (e.Live) e.Observer.OnNext(value);
        }

        public void OnError(Exception error)
        {
            if (_Stopped || _Observers == null) return;
            _Stopped = true;
            foreach (var e in _Observers.ToArray()) if (e.Live) e.Observer.OnError(error);
            _Observers.Clear();
        }

        public void OnCompleted()
        {
            if (_Stopped || _Observers == null) return;
            _Stopped = true;
            foreach (var e in _Observers.ToArray()) if (e.Live) e.Observer.OnCompleted();
            _Observers.Clear();
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_Observers == null) throw new ObjectDisposedException(nameof(Subject<T>));
            // A stopped subject answers a new subscriber with OnCompleted even when it ended with
            // OnError, whereas UniRx's Subject passes that error on.
            if (_Stopped) { observer.OnCompleted(); return Disposable.Empty; }
            var entry = new Entry { Observer = observer };
            _Observers.Add(entry);
            return new Disposable(() => { entry.Live = false; _Observers?.Remove(entry); });
        }

        public void Dispose() { _Observers = null; }
    }

    /// <summary>Holds a value; a new subscriber gets it at once, and later values only when they change.</summary>
    public class ReactiveProperty<T> : IObservable<T>, IDisposable
    {
        readonly Subject<T> _Subject = new Subject<T>();
        T _Value;


        public T Value
        {
            get => _Value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_Value, value)) return;
                _Value = value;
                _Subject.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            var d = _Subject.Subscribe(observer);
            observer.OnNext(_Value);
            return d;
        }

        /// <summary>
        /// Disposing only drops the observers without calling their OnCompleted, whereas UniRx's
        /// ReactiveProperty completes its subscribers when disposed.
        /// </summary>
        public void Dispose() => _Subject.Dispose();
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new AnonymousObserver<T>(onNext));
    }

    public static class DisposableExtensions
    {
        /// <summary>Disposes the subscription when the GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            var trigger = gameObject.GetComponent<Triggers.ObservableDestroyTrigger>() ?? gameObject.AddComponent<Triggers.ObservableDestroyTrigger>();
            trigger.Add(disposable);
            return disposable;
        }
    }

    /// <summary>The engine's frame clock in scaled time: timers wait in Time.time, frame delays count frames.</summary>
    internal static class FrameClock
    {
        sealed class Item { public Func<bool> Due; public Action Run; public bool Cancelled; }
        static readonly List<Item> _Items = new List<Item>();

        static FrameClock()
        {
            PlayerLoop.Update += Tick;
            PlayerLoop.Reset += () => _Items.Clear();
        }

        public static IDisposable At(float time, Action run) => Add(() => Time.time >= time, run);

        public static IDisposable AfterFrames(int frames, Action run)
        {
            var target = Time.frameCount + Math.Max(frames, 1);
            return Add(() => Time.frameCount >= target, run);
        }

        static IDisposable Add(Func<bool> due, Action run)
        {
            var item = new Item { Due = due, Run = run };
            _Items.Add(item);
            return new Disposable(() => item.Cancelled = true);
        }

        static void Tick()
        {
            foreach (var item in _Items.ToList())
            {
                if (item.Cancelled) { _Items.Remove(item); continue; }
                if (!item.Due()) continue;
                _Items.Remove(item);
                item.Run();
            }
        }
    }

    public static class Observable
    {
        internal static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe) => new AnonymousObservable<T>(subscribe);

        static IDisposable Both(IDisposable a, IDisposable b) => new Disposable(() => { a?.Dispose(); b?.Dispose(); });

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            Create<T>(o => source.Subscribe(new AnonymousObserver<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));

        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) =>
            Create<R>(o => source.Subscribe(new AnonymousObserver<T>(v => o.OnNext(selector(v)), o.OnError, o.OnCompleted)));

        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) =>
            Create<R>(o =>
            {
                var inner = new List<IDisposable>();
                // Neither the source's nor the inner streams' completion is forwarded, so the
                // result never completes, whereas UniRx's SelectMany completes once the source and
                // every inner stream have.
                var outer = source.Subscribe(new AnonymousObserver<T>(v => inner.Add(selector(v).Subscribe(new AnonymousObserver<R>(o.OnNext, o.OnError))), o.OnError));
                return new Disposable(() => { outer.Dispose(); foreach (var d in inner) d.Dispose(); });
            });

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) =>
            Create<T>(o => source.Subscribe(new AnonymousObserver<T>(v => { onNext(v); o.OnNext(v); }, o.OnError, o.OnCompleted)));

        /// <summary>Passes the first count values, then completes and lets go of the source.</summary>
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) =>
            Create<T>(o =>
            {
                // With count 0 the first value still passes (left goes to -1, so the check fails)
                // and then the stream completes, whereas UniRx's Take(0) completes at once without
                // any value.
                var left = count;
                IDisposable upstream = null;
                var done = false;
                upstream = source.Subscribe(new AnonymousObserver<T>(v =>
                {
                    if (done) return;
                    left--;
                    o.OnNext(v);
                    if (left > 0) return;
                    done = true;
                    o.OnCompleted();
                    upstream?.Dispose();
                }, o.OnError, o.OnCompleted));
                if (done) upstream.Dispose();
                return upstream;
            });

        public static IObservable<T> TakeUntil<T, U>(this IObservable<T> source, IObservable<U> other) =>
            Create<T>(o =>
            {
                var stopped = false;
                IDisposable main = null;
                var trigger = other.Subscribe(new AnonymousObserver<U>(_ => { if (stopped) return; stopped = true; o.OnCompleted(); main?.Dispose(); }));
                if (stopped) return trigger;
                main = source.Subscribe(new AnonymousObserver<T>(v => { if (!stopped) o.OnNext(v); }, o.OnError, () => { if (!stopped) o.OnCompleted(); }));
                return Both(main, trigger);
            });

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Create<T>(o =>
            {
                var pending = new List<IDisposable>();
                // The source's completion is not forwarded, so the delayed stream never completes,
                // whereas UniRx's Delay passes completion on after the delay.
                var sub = source.Subscribe(new AnonymousObserver<T>(v => pending.Add(FrameClock.At(Time.time + (float)dueTime.TotalSeconds, () => o.OnNext(v))), o.OnError));
                return new Disposable(() => { sub.Dispose(); foreach (var p in pending) p.Dispose(); });
            });

        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount, FrameCountType frameCountType = FrameCountType.Update) =>
            Create<T>(o =>
            {
                var pending = new List<IDisposable>();
                // As with Delay, completion is not forwarded, unlike UniRx's DelayFrame.
                var sub = source.Subscribe(new AnonymousObserver<T>(v => pending.Add(FrameClock.AfterFrames(frameCount, () => o.OnNext(v))), o.OnError));
                return new Disposable(() => { sub.Dispose(); foreach (var p in pending) p.Dispose(); });
            });

        /// <summary>Passes a value, then drops the values that follow within dueTime.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime) =>
            Create<T>(o =>
            {
                float? last = null;
                return source.Subscribe(new AnonymousObserver<T>(v =>
                {
                    if (last.HasValue && Time.time - last.Value < dueTime.TotalSeconds) return;
                    last = Time.time;
                    o.OnNext(v);
                }, o.OnError, o.OnCompleted));
            });

        public static IObservable<long> Timer(TimeSpan dueTime) =>
            Create<long>(o => FrameClock.At(Time.time + (float)dueTime.TotalSeconds, () => { o.OnNext(0L); o.OnCompleted(); }));

        public static IObservable<long> Interval(TimeSpan period) =>
            Create<long>(o =>
            {
                long n = 0;
                IDisposable current = null;
                var stopped = false;
                Action next = null;
                var at = Time.time;
                next = () => { at += (float)period.TotalSeconds; current = FrameClock.At(at, () => { if (stopped) return; o.OnNext(n++); next(); }); };
                next();
                return new Disposable(() => { stopped = true; current?.Dispose(); });
            });

        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update) =>
            Create<Unit>(o => FrameClock.AfterFrames(1, () => { o.OnNext(Unit.Default); o.OnCompleted(); }));
    }

    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this UnityEngine.UI.Button button) =>
            Observable.Create<Unit>(o =>
            {
                UnityEngine.Events.UnityAction call = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(call);
                return new Disposable(() => button.onClick.RemoveListener(call));
            });
    }
}
