/*
 * Splits touch and click input into one small interface per gesture, so a type can expose only the
 * gestures it supports. Touch, click, double touch and drag gestures stream Vector3 values, while
 * the four swipe directions stream Unit, carrying only the fact that a swipe happened.
 */
using UniRx;
using UnityEngine;

namespace UnityGame.Touch
{
    /// <summary>
    /// Double click reports down and up as separate streams, as does double touch below.
    /// </summary>
    public interface IObservableDoubleClickDown
    {
        UniRx.IObservable<Vector3> OnDoubleClickDown();
    }

    public interface IObservableDoubleClickUp
    {
        UniRx.IObservable<Vector3> OnDoubleClickUp();
    }

    public interface IObservableDoubleTouchDown
    {
        UniRx.IObservable<Vector3> OnDoubleTouchDown();
    }

    public interface IObservableDoubleTouchUp
    {
        UniRx.IObservable<Vector3> OnDoubleTouchUp();
    }

    public interface IObservableDrag
    {
        UniRx.IObservable<Vector3> OnDrag();
    }

    public interface IObservableDragEnd
    {
        UniRx.IObservable<Vector3> OnDragEnd();
    }

    public interface IObservableDragStart
    {
        UniRx.IObservable<Vector3> OnDragStart();
    }

    public interface IObservableSwipeDown
    {
        UniRx.IObservable<Unit> OnSwipeDown();
    }

    public interface IObservableSwipeLeft
    {
        UniRx.IObservable<Unit> OnSwipeLeft();
    }

    public interface IObservableSwipeRight
    {
        UniRx.IObservable<Unit> OnSwipeRight();
    }

    public interface IObservableSwipeUp
    {
        UniRx.IObservable<Unit> OnSwipeUp();
    }

    public interface IObservableTouchDown
    {
        UniRx.IObservable<Vector3> OnTouchDown();
    }

    public interface IObservableTouchUp
    {
        UniRx.IObservable<Vector3> OnTouchUp();
    }
}
