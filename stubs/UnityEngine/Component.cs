// Stand-in for Unity's Component, Behaviour, MonoBehaviour, coroutines, Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _GameObject;

        public GameObject gameObject => _GameObject;
        public Transform transform => _GameObject.transform;
        public string tag { get => _GameObject.tag; set => _GameObject.tag = value; }
        public override string name { get => _GameObject.name; set => _GameObject.name = value; }

        public bool CompareTag(string t) => _GameObject.tag == t;
        public T GetComponent<T>() => _GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => _GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => _GameObject.GetComponentInParent<T>();
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                World.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !_Destroyed && gameObject.activeInHierarchy;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal float ResumeAt = float.NegativeInfinity;
        internal int StartFrame;
        internal bool Done;
        internal Coroutine Waiting;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { Owner = owner; Routine = routine; }
    }

    /// <summary>Scripts: message methods (Awake, Start, Update ...) are found by name, private ones too.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool _Awoken, _Started, _EnableNotified;
        internal Messages.Set _Msg;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even when the GameObject is inactive, whereas Unity refuses and logs an
            // error.
            var c = new Coroutine(this, routine) { StartFrame = Time.frameCount };
            World.Coroutines.Add(c);
            Coroutines.Step(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine) { foreach (var c in World.Coroutines) if (c.Routine == routine) c.Done = true; }
        public void StopAllCoroutines() { foreach (var c in World.Coroutines) if (c.Owner == this) c.Done = true; }
    }

    internal static class Coroutines
    {
        /// <summary>Runs the routine until its next yield and records what it waits for.</summary>
        internal static void Step(Coroutine c)
        {
            try
            {
                if (!c.Routine.MoveNext()) { c.Done = true; return; }
            }
            catch (Exception e)
            {
                c.Done = true;
                World.ReportError(e);
                return;
            }
            switch (c.Routine.Current)
            {
                case WaitForSeconds w: c.ResumeAt = Time.time + w.Seconds; break;
                case Coroutine inner: c.Waiting = inner; break;
                case IEnumerator nested: c.Waiting = c.Owner.StartCoroutine(nested); break;
                // Any other yielded value, null included, resumes when Run next reaches it on a
                // later frame, whereas Unity resumes a WaitForEndOfFrame at the end of the same
                // frame.
                default: c.ResumeAt = float.NegativeInfinity; break;
            }
        }

        internal static void Run()
        {
            foreach (var c in World.Coroutines.ToList())
            {
                if (c.Done) continue;
                if (c.Owner._Destroyed || !c.Owner.gameObject.activeInHierarchy) { c.Done = true; continue; }
                if (c.StartFrame == Time.frameCount) continue;
                if (c.Waiting != null) { if (!c.Waiting.Done) continue; c.Waiting = null; }
                if (Time.time < c.ResumeAt) continue;
                Step(c);
            }
            World.Coroutines.RemoveAll(c => c.Done);
        }
    }

    public class Transform : Component, IEnumerable
    {
        [SerializeField] internal Vector3 m_LocalPosition;
        [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
        internal Transform _Parent;
        internal readonly List<Transform> _Children = new List<Transform>();

        internal static Transform SwapToRect(Transform old)
        {
            var r = new RectTransform { m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
            r._GameObject = old._GameObject;
            r._Parent = old._Parent;
            if (r._Parent != null) r._Parent._Children[r._Parent._Children.IndexOf(old)] = r;
            foreach (var ch in old._Children) { ch._Parent = r; r._Children.Add(ch); }
            old._GameObject.ReplaceTransform(r);
            return r;
        }

        public Transform parent { get => _Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t._Parent != null) t = t._Parent; return t; } }
        public int childCount => _Children.Count;
        public Transform GetChild(int index) => _Children[index];
        public IEnumerator GetEnumerator() => _Children.ToList().GetEnumerator();

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == _Parent) return;
            var pos = position; var rot = rotation;
            var before = World.ActiveStates(gameObject);
            if (_Parent != null) _Parent._Children.Remove(this); else World.Unroot(gameObject);
            _Parent = newParent;
            if (_Parent != null) _Parent._Children.Add(this); else World.Root(gameObject);
            // Keeps world position and rotation but leaves the local scale as it is, whereas Unity
            // also keeps the world scale when worldPositionStays is true.
            if (worldPositionStays) { position = pos; rotation = rot; }
            World.ApplyActivation(before);
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => _Parent == null ? m_LocalPosition : _Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _Parent == null ? m_LocalRotation : _Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _Parent == null ? m_LocalScale : Vector3.Scale(_Parent.lossyScale, m_LocalScale);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return _Parent == null ? local : _Parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_Parent != null) p = _Parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        /// <summary>Finds a child by name, or a descendant by a path of names ("A/B").</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t._Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() => _Parent != null ? _Parent._Children.IndexOf(this) : World.RootIndex(gameObject);

        public void SetSiblingIndex(int index)
        {
            if (_Parent == null) { World.SetRootIndex(gameObject, index); return; }
            _Parent._Children.Remove(this);
            _Parent._Children.Insert(Mathf.Clamp(index, 0, _Parent._Children.Count), this);
        }

    }

    /// <summary>UI transform; anchors sit at the parent's centre, so anchoredPosition is the local x and y.</summary>
    public sealed class RectTransform : Transform
    {
        [SerializeField] internal Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        public Vector3 anchoredPosition3D { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    }
}
