// Stand-in for Unity's Object, GameObject and the attributes the scripts carry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type type) { m_Type0 = type; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public abstract class PropertyAttribute : Attribute { }
    public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
    [AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType type = RuntimeInitializeLoadType.AfterSceneLoad) { } }

    [Flags]
    public enum HideFlags { HideAndDontSave = 61 }

    /// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
    public class Object
    {
        internal bool _Destroyed;
        string _Name = "";

        /// <summary>
        /// The name can still be read after the object is destroyed, while Unity throws a
        /// MissingReferenceException when a destroyed object's name is read.
        /// </summary>
        public virtual string name { get => _Name; set => _Name = value; }
        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._Destroyed;
        public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        /// <summary>Removes the object at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (!IsNull(obj)) World.DestroyLater(obj); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) World.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in World.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go._Components) if (type.IsInstanceOfType(c) && !c._Destroyed) return c;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal bool _ActiveSelf = true;
        internal bool _DontDestroy;
        internal bool _IsPrefab;
        internal int _Scene;
        Transform _Transform;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform => _Transform;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t) || World.NeedsRect(t));
            _Transform = rect ? new RectTransform() : new Transform();
            _Transform._GameObject = this;
            _Components.Add(_Transform);
            World.Register(this);
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        /// <summary>Stand-in API: a GameObject kept outside every scene, as a prefab asset is; it gets no messages and Find does not see it.</summary>
        public static GameObject CreatePrefab(string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            go._IsPrefab = true;
            World.Unroot(go);
            return go;
        }

        internal bool IsPrefab => transform.root.gameObject._IsPrefab;
        internal bool InScene => !_Destroyed && !IsPrefab;

        public bool activeSelf => _ActiveSelf;
        public bool activeInHierarchy => !_Destroyed && _ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_ActiveSelf == value) return;
            var before = World.ActiveStates(this);
            _ActiveSelf = value;
            World.ApplyActivation(before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (typeof(RectTransform).IsAssignableFrom(type) || World.NeedsRect(type))
            {
                if (!(_Transform is RectTransform)) _Transform = Transform.SwapToRect(_Transform);
                if (typeof(RectTransform).IsAssignableFrom(type)) return _Transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c._GameObject = this;
            _Components.Add(c);
            World.ComponentAdded(c);
            return c;
        }

        internal void ReplaceTransform(Transform t) { _Components[_Components.IndexOf(_Transform)] = t; _Transform = t; }

        public T GetComponent<T>() { foreach (var c in _Components) if (c is T t && !c._Destroyed) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in _Components) if (type.IsInstanceOfType(c) && !c._Destroyed) return c; return null; }
        public T[] GetComponents<T>() => _Components.Where(c => !c._Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            foreach (var go in World.Descendants(this, includeInactive))
            {
                var c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            World.Descendants(this, includeInactive).SelectMany(go => go.GetComponents<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy && !IsPrefab) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in _Components.OfType<MonoBehaviour>().ToList()) Messages.Send(c, methodName, value);
        }

        /// <summary>Finds an active scene object by name, or by a path of names from a root ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                var parts = name.TrimStart('/').Split('/');
                foreach (var root in World.Roots())
                {
                    if (root.name != parts[0] || !root.activeInHierarchy) continue;
                    var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return World.SceneObjects().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that was never defined gives null in this stub, like a tag that no active object
        /// carries, while Unity throws for a tag that is not in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => World.SceneObjects().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
    }
}
