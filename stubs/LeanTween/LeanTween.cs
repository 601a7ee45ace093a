// Stand-in for the LeanTween tweening library: the tweens the game starts, advanced each frame in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
    static int _NextId;

    internal GameObject Target;
    internal float From, To = 1f, Time, Delay, Passed;
    internal bool Started, Done;
    internal Func<float> Read;
    internal Action<float> Write;
    internal Func<float, float> Ease = t => t;
    internal int Loops = 1;
    internal bool PingPong;
    internal Action OnComplete;
    internal Action<float> OnUpdate;

    /// <summary>
    /// This is a plain running count from 1, while LeanTween packs the tween's slot and a reuse
    /// counter into uniqueId. The values differ, though each still works with cancel(int).
    /// </summary>
    public int uniqueId { get; } = ++_NextId;

    public LTDescr setDelay(float delay) { Delay = delay; return this; }
    public LTDescr setOnComplete(Action onComplete) { OnComplete = onComplete; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { OnUpdate = onUpdate; return this; }
    public LTDescr setEaseLinear() { Ease = t => t; return this; }
    public LTDescr setEaseOutCirc() { Ease = t => Mathf.Sqrt(1f - (t - 1f) * (t - 1f)); return this; }
    public LTDescr setEaseOutCubic() { Ease = t => 1f - (1f - t) * (1f - t) * (1f - t); return this; }
    public LTDescr setEaseInQuint() { Ease = t => t * t * t * t * t; return this; }
    /// <summary>Shakes about the start and settles back on it.</summary>
    public LTDescr setEaseShake() { Ease = t => Mathf.Sin(t * Mathf.PI * 4f) * (1f - t); return this; }
    /// <summary>There and back again, forever.</summary>
    public LTDescr setLoopPingPong() { PingPong = true; Loops = -1; return this; }
    /// <summary>There and back again, the given number of times.</summary>
    public LTDescr setLoopPingPong(int loops) { PingPong = true; Loops = loops < 0 ? -1 : loops * 2; return this; }
    public LTDescr setLoopCount(int loops) { Loops = loops; return this; }

    /// <summary>Advances by dt; false once finished.</summary>
    internal bool Update(float dt)
    {
        if (!ReferenceEquals(Target, null) && Target == null) return false;  // the target was destroyed
        if (Delay > 0f) { Delay -= dt; if (Delay > 0f) return true; dt = -Delay; Delay = 0f; }
        if (!Started) { Started = true; if (Read != null) From = Read(); }
        Passed += dt;
        var ratio = Time <= 0f ? 1f : Mathf.Clamp01(Passed / Time);
        Apply(ratio);
        if (ratio < 1f) return true;
        if (Loops < 0 || --Loops > 0)
        {
            Passed = 0f;
            if (PingPong) (From, To) = (To, From);
            return true;
        }
        OnComplete?.Invoke();
        return false;
    }

    void Apply(float ratio)
    {
        var v = From + (To - From) * Ease(ratio);
        Write?.Invoke(v);
        OnUpdate?.Invoke(v);
    }
}

public class LeanTween
{
    static readonly List<LTDescr> _Tweens = new List<LTDescr>();

    static LeanTween()
    {
        PlayerLoop.Update += Update;
        PlayerLoop.Reset += () => _Tweens.Clear();
    }

    static void Update()
    {
        foreach (var t in _Tweens.ToList())
        {
            if (t.Done) continue;
            if (!t.Update(Time.deltaTime)) t.Done = true;
        }
        _Tweens.RemoveAll(t => t.Done);
    }

    static LTDescr Add(GameObject target, float to, float time, Func<float> read, Action<float> write)
    {
        var d = new LTDescr { Target = target, To = to, Time = time, Read = read, Write = write };
        _Tweens.Add(d);
        return d;
    }

    static LTDescr Vector(GameObject target, Vector3 to, float time, Func<Vector3> read, Action<Vector3> write)
    {
        Vector3 from = default;
        return Add(target, 1f, time, () => { from = read(); return 0f; }, r => write(from + (to - from) * r));
    }

    static IEnumerable<SpriteRenderer> Sprites(GameObject go) => go.GetComponentsInChildren<SpriteRenderer>(true);

    public static LTDescr alpha(GameObject gameObject, float to, float time) =>
        Add(gameObject, to, time, () => Sprites(gameObject).Select(s => s.color.a).FirstOrDefault(),
            a => { foreach (var s in Sprites(gameObject)) { var c = s.color; c.a = a; s.color = c; } });

    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        var g = rectTransform.GetComponent<Graphic>();
        return Add(rectTransform.gameObject, to, time, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; });
    }

    public static LTDescr alphaText(RectTransform rectTransform, float to, float time)
    {
        var text = rectTransform.GetComponent<Text>();
        return Add(rectTransform.gameObject, to, time, () => text.color.a, a => { var c = text.color; c.a = a; text.color = c; });
    }

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) =>
        Add(canvasGroup.gameObject, to, time, () => canvasGroup.alpha, a => canvasGroup.alpha = a);

    public static LTDescr color(GameObject gameObject, Color to, float time)
    {
        Color from = default;
        return Add(gameObject, 1f, time, () => { from = Sprites(gameObject).Select(s => s.color).FirstOrDefault(); return 0f; },
            r => { foreach (var s in Sprites(gameObject)) s.color = Color.Lerp(from, to, r); });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time) =>
        Vector(gameObject, to, time, () => gameObject.transform.position, v => gameObject.transform.position = v);

    public static LTDescr move(GameObject gameObject, Vector2 to, float time) => move(gameObject, (Vector3)to, time);

    public static LTDescr move(RectTransform rectTransform, Vector3 to, float time) =>
        Vector(rectTransform.gameObject, to, time, () => rectTransform.anchoredPosition3D, v => rectTransform.anchoredPosition3D = v);

    public static LTDescr moveX(GameObject gameObject, float to, float time) =>
        Add(gameObject, to, time, () => gameObject.transform.position.x, x => { var p = gameObject.transform.position; p.x = x; gameObject.transform.position = p; });

    public static LTDescr moveX(RectTransform rectTransform, float to, float time) =>
        Add(rectTransform.gameObject, to, time, () => rectTransform.anchoredPosition.x, x => { var p = rectTransform.anchoredPosition; p.x = x; rectTransform.anchoredPosition = p; });

    public static LTDescr moveY(GameObject gameObject, float to, float time) =>
        Add(gameObject, to, time, () => gameObject.transform.position.y, y => { var p = gameObject.transform.position; p.y = y; gameObject.transform.position = p; });

    public static LTDescr moveY(RectTransform rectTransform, float to, float time) =>
        Add(rectTransform.gameObject, to, time, () => rectTransform.anchoredPosition.y, y => { var p = rectTransform.anchoredPosition; p.y = y; rectTransform.anchoredPosition = p; });

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) =>
        Add(gameObject, to, time, () => gameObject.transform.localEulerAngles.z, z => { var e = gameObject.transform.localEulerAngles; e.z = z; gameObject.transform.localEulerAngles = e; });

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) =>
        Vector(rectTransform.gameObject, to, time, () => rectTransform.localScale, v => rectTransform.localScale = v);

    public static LTDescr value(float from, float to, float time)
    {
        var d = Add(null, to, time, null, null);
        d.From = from;
        return d;
    }

    public static void cancel(GameObject gameObject) { foreach (var t in _Tweens) if (ReferenceEquals(t.Target, gameObject)) t.Done = true; }
    public static void cancel(RectTransform rectTransform) => cancel(rectTransform.gameObject);
    public static void cancel(int uniqueId) { foreach (var t in _Tweens) if (t.uniqueId == uniqueId) t.Done = true; }
}
