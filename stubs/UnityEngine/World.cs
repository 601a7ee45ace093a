// Stand-in for the engine's core: the objects of the loaded scenes, their lifecycle messages and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in API: per-frame hooks for the other stand-ins (tweens, timers, services).</summary>
    public static class PlayerLoop
    {
        static readonly List<Action> _Next = new List<Action>();

        /// <summary>Runs every frame after the scripts' Update.</summary>
        public static event Action Update;
        /// <summary>Runs when the player starts a new world (a new run or test).</summary>
        public static event Action Reset;

        /// <summary>Runs the action on the next frame, after the scripts' Update.</summary>
        public static void NextFrame(Action action) => _Next.Add(action);

        internal static void RaiseReset() { _Next.Clear(); Reset?.Invoke(); }

        internal static void RaiseUpdate()
        {
            var due = _Next.ToList();
            _Next.Clear();
            foreach (var a in due) World.Guard(a);
            World.Guard(() => Update?.Invoke());
        }
    }

    internal static class Messages
    {
        internal sealed class Set
        {
            public Action Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnDisable, OnDestroy;
        }

        static readonly Dictionary<(Type, string), MethodInfo> _Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (_Cache.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 2);
                if (m != null) break;
            }
            return _Cache[(type, name)] = m;
        }

        static Action Make(MonoBehaviour mb, string name)
        {
            var m = Find(mb.GetType(), name);
            // A message method that returns a value, such as an IEnumerator Start, makes
            // Delegate.CreateDelegate throw here, because an Action must return void; Unity runs
            // such a Start as a coroutine.
            return m != null && m.GetParameters().Length == 0 ? (Action)Delegate.CreateDelegate(typeof(Action), mb, m) : null;
        }

        internal static Set For(MonoBehaviour mb) => new Set
        {
            Awake = Make(mb, "Awake"), OnEnable = Make(mb, "OnEnable"), Start = Make(mb, "Start"), Update = Make(mb, "Update"),
            FixedUpdate = Make(mb, "FixedUpdate"), LateUpdate = Make(mb, "LateUpdate"), OnGUI = Make(mb, "OnGUI"),
            OnDisable = Make(mb, "OnDisable"), OnDestroy = Make(mb, "OnDestroy"),
        };

        /// <summary>Calls a message method with arguments, if the script has it.</summary>
        internal static void Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name);
            if (m == null || mb._Destroyed) return;
            var n = m.GetParameters().Length;
            World.Guard(() => m.Invoke(mb, args.Take(n).Concat(Enumerable.Repeat<object>(null, Math.Max(0, n - args.Length))).ToArray()));
        }
    }

    internal static class World
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        static readonly List<GameObject> _Roots = new List<GameObject>();
        static readonly Type[] _Tracked = { typeof(Collider2D), typeof(Rigidbody2D), typeof(AudioSource), typeof(Camera), typeof(Canvas) };
        static readonly Dictionary<Type, List<Component>> _ByType = _Tracked.ToDictionary(t => t, _ => new List<Component>());

        /// <summary>The live components of one of the kinds the engine loops over every frame.</summary>
        internal static List<T> OfType<T>() where T : Component => _ByType[typeof(T)].Cast<T>().ToList();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        static readonly List<Object> _DestroyQueue = new List<Object>();
        internal static readonly List<string> Errors = new List<string>();
        internal static int Quiet;
        internal static int Scene;
        static float _FixedTime;

        internal static void Reset()
        {
            foreach (var go in All.ToList()) { go._Destroyed = true; foreach (var c in go._Components) c._Destroyed = true; }
            foreach (var list in _ByType.Values) list.Clear();
            All.Clear(); _Roots.Clear(); Behaviours.Clear(); Coroutines.Clear(); _DestroyQueue.Clear(); Errors.Clear();
            Quiet = 0; Scene = 0; _FixedTime = 0;
        }

        internal static void ReportError(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Errors.Add(e.ToString());
            Console.Error.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { ReportError(e); }
        }

        internal static bool NeedsRect(Type t) =>
            typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t) || typeof(Canvas).IsAssignableFrom(t)
            || typeof(CanvasGroup).IsAssignableFrom(t) || typeof(UI.CanvasScaler).IsAssignableFrom(t) || typeof(UI.VerticalLayoutGroup).IsAssignableFrom(t);

        internal static void Register(GameObject go) { go._Scene = Scene; All.Add(go); _Roots.Add(go); }
        internal static void Unroot(GameObject go) => _Roots.Remove(go);
        internal static void Root(GameObject go) { if (!go._IsPrefab && !_Roots.Contains(go)) _Roots.Add(go); }
        internal static int RootIndex(GameObject go) => _Roots.IndexOf(go);
        internal static void SetRootIndex(GameObject go, int i) { _Roots.Remove(go); _Roots.Insert(Mathf.Clamp(i, 0, _Roots.Count), go); }
        internal static IEnumerable<GameObject> Roots() => _Roots.Where(g => !g._Destroyed).ToList();
        internal static IEnumerable<GameObject> SceneObjects() => Roots().SelectMany(r => Descendants(r, true)).ToList();

        /// <summary>The object and its descendants, depth first; inactive branches are left out unless asked.</summary>
        internal static IEnumerable<GameObject> Descendants(GameObject go, bool includeInactive)
        {
            if (go._Destroyed || (!includeInactive && !go.activeInHierarchy)) yield break;
            yield return go;
            foreach (var ch in go.transform._Children.ToList())
                foreach (var d in Descendants(ch.gameObject, includeInactive)) yield return d;
        }

        internal static List<(GameObject, bool)> ActiveStates(GameObject go) => Descendants(go, true).Select(g => (g, g.activeInHierarchy)).ToList();

        internal static void ApplyActivation(List<(GameObject go, bool was)> before)
        {
            foreach (var (go, was) in before)
            {
                if (go.activeInHierarchy == was || !go.InScene || Quiet > 0) continue;
                foreach (var c in go._Components.ToList())
                {
                    if (was) Deactivate(c); else Activate(c);
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (c._Destroyed || !c.gameObject.activeInHierarchy) return;
            if (c is MonoBehaviour mb)
            {
                if (!mb._Awoken) { mb._Awoken = true; Call(mb._Msg.Awake); }
                if (mb.m_Enabled && !mb._EnableNotified && !mb._Destroyed && mb.gameObject.activeInHierarchy) { mb._EnableNotified = true; Call(mb._Msg.OnEnable); }
            }
            else c.EngineEnable();
        }

        internal static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb._EnableNotified) { mb._EnableNotified = false; Call(mb._Msg.OnDisable); }
                // Disabling only the script also ends its coroutines in this stub, because
                // EnabledChanged comes here too. Unity keeps a coroutine running when just the
                // behaviour is disabled, and stops it when the object is deactivated or destroyed.
                foreach (var co in Coroutines) if (co.Owner == mb) co.Done = true;
            }
            else c.EngineDisable();
        }

        static void Call(Action a) { if (a != null) Guard(a); }

        internal static void ComponentAdded(Component c)
        {
            foreach (var t in _Tracked) if (t.IsInstanceOfType(c)) _ByType[t].Add(c);
            if (c is MonoBehaviour mb) { mb._Msg = Messages.For(mb); Behaviours.Add(mb); }
            if (Quiet == 0 && c.gameObject.InScene) Activate(c);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (Quiet > 0 || !b.gameObject.InScene || !b.gameObject.activeInHierarchy) return;
            if (b is MonoBehaviour mb)
            {
                if (!mb._Awoken) return;
                if (mb.m_Enabled) Activate(mb); else Deactivate(mb);
            }
            else if (b.m_Enabled) b.EngineEnable(); else b.EngineDisable();
        }

        internal static void DestroyLater(Object obj) { if (!_DestroyQueue.Contains(obj)) _DestroyQueue.Add(obj); }

        internal static void DestroyNow(Object obj)
        {
            if (obj._Destroyed) return;
            if (obj is GameObject go)
            {
                var tree = Descendants(go, true).ToList();
                foreach (var g in tree) foreach (var c in g._Components.ToList()) if (g.InScene) { Deactivate(c); if (c is MonoBehaviour m && m._Awoken) Call(m._Msg.OnDestroy); }
                var t = go.transform;
                if (t._Parent != null) t._Parent._Children.Remove(t); else _Roots.Remove(go);
                foreach (var g in tree)
                {
                    g._Destroyed = true;
                    foreach (var c in g._Components) Forget(c);
                    All.Remove(g);
                }
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform is silently ignored in this stub, whereas Unity refuses
                // it and logs an error.
                if (comp is Transform) return;
                if (comp.gameObject.InScene) { Deactivate(comp); if (comp is MonoBehaviour m && m._Awoken) Call(m._Msg.OnDestroy); }
                comp.gameObject._Components.Remove(comp);
                Forget(comp);
            }
            else obj._Destroyed = true;
        }

        static void Forget(Component c)
        {
            c._Destroyed = true;
            foreach (var t in _Tracked) if (t.IsInstanceOfType(c)) _ByType[t].Remove(c);
            if (c is MonoBehaviour mb) Behaviours.Remove(mb);
        }

        static bool Ready(MonoBehaviour mb) => !mb._Destroyed && mb.m_Enabled && mb._Awoken && mb.gameObject.activeInHierarchy && mb.gameObject.InScene;

        static void Each(Func<Messages.Set, Action> pick, bool requireStarted = true)
        {
            foreach (var mb in Behaviours.ToList())
            {
                var a = pick(mb._Msg);
                if (a == null || !Ready(mb) || (requireStarted && !mb._Started)) continue;
                Guard(a);
            }
        }

        /// <summary>One frame: Start, FixedUpdate and physics per 0.02 s of scaled time, Update, stand-in hooks, coroutines, LateUpdate, OnGUI, rendering, destruction and scene loading.</summary>
        internal static void Frame()
        {
            Time.BeginFrame();
            foreach (var mb in Behaviours.ToList())
            {
                if (mb._Started || !Ready(mb)) continue;
                mb._Started = true;
                Call(mb._Msg.Start);
            }
            _FixedTime += Time.deltaTime;
            while (_FixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                _FixedTime -= Time.fixedDeltaTime;
                Time._InFixed = true;
                Each(m => m.FixedUpdate);
                Guard(() => Physics2D.Step(Time.fixedDeltaTime));
                Time._InFixed = false;
            }
            Each(m => m.Update);
            PlayerLoop.RaiseUpdate();
            UnityEngine.Coroutines.Run();
            Each(m => m.LateUpdate);
            foreach (var a in OfType<AudioSource>()) a.Advance(Time.unscaledDeltaTime);
            GUI.BeginFrame();
            // OnGUI runs once per frame in this stub, whereas Unity calls it several times per
            // frame, once for each GUI event such as layout and repaint.
            Each(m => m.OnGUI);
            foreach (var cam in OfType<Camera>().Where(c => c.isActiveAndEnabled && c.gameObject.InScene))
                foreach (var mb in cam.GetComponents<MonoBehaviour>())
                    if (Ready(mb)) Messages.Send(mb, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 0), new RenderTexture(Screen.width, Screen.height, 0));
            FlushDestroyed();
            SceneManagement.SceneManager.LoadPending();
        }

        static void FlushDestroyed()
        {
            while (_DestroyQueue.Count > 0)
            {
                var list = _DestroyQueue.ToList();
                _DestroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        /// <summary>Replaces the scene: the old scene's objects go (except those kept with DontDestroyOnLoad), the new one is built, then woken.</summary>
        internal static void LoadScene(SceneDef def)
        {
            foreach (var root in Roots()) if (!root._DontDestroy) DestroyNow(root);
            Scene++;
            Quiet++;
            try { def.Build(); }
            finally { Quiet--; }
            foreach (var go in SceneObjects().Where(g => g._Scene == Scene).ToList())
                foreach (var c in go._Components.ToList()) Activate(c);
            // What the new scene's Awake destroys is gone before its first frame.
            FlushDestroyed();
        }
    }

    /// <summary>Instantiate: copies what Unity serializes and points references inside the copy at the copies.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serialization.CopyFields(so, copy, new Dictionary<object, object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            World.Quiet++;
            GameObject clone;
            try
            {
                clone = CloneTree(srcGo, map);
                foreach (var pair in map.ToList()) if (pair.Key is Component sc) Serialization.CopyFields(sc, (Component)pair.Value, map);
                clone.name = srcGo.name + "(Clone)";
                if (position.HasValue)
                {
                    clone.transform.SetParent(parent, false);
                    clone.transform.position = position.Value;
                    clone.transform.rotation = rotation.Value;
                }
                else if (parent != null)
                {
                    var (pos, rot) = (srcGo.transform.position, srcGo.transform.rotation);
                    clone.transform.SetParent(parent, false);
                    if (worldStays) { clone.transform.position = pos; clone.transform.rotation = rot; }
                }
            }
            finally { World.Quiet--; }
            if (clone.InScene)
                foreach (var go in World.Descendants(clone, false).ToList())
                    foreach (var c in go._Components.ToList()) World.Activate(c);
            return original is GameObject ? (Object)clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst._ActiveSelf = src._ActiveSelf;
            if (src.transform is RectTransform) Transform.SwapToRect(dst.transform);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src._Components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._GameObject = dst;
                dst._Components.Add(nc);
                World.ComponentAdded(nc);
                map[c] = nc;
            }
            foreach (Transform ch in src.transform)
            {
                var cc = CloneTree(ch.gameObject, map);
                cc.transform.SetParent(dst.transform, false);
            }
            return dst;
        }
    }

    /// <summary>Unity's serialization rules: public or [SerializeField] fields of serializable types.</summary>
    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        yield return f;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map));
        }

        static object CloneValue(object v, Type t, Dictionary<object, object> map)
        {
            // A null field of a [Serializable] class stays null in the copy. Unity's serializer
            // does not keep null for such classes, so in Unity the clone gets a new instance
            // instead.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // A struct is copied as it stands, so a list or array inside a [Serializable] struct
            // ends up shared between the original and the clone here. Unity's
            // serialize-and-deserialize step gives the clone its own.
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (t.IsArray)
            {
                var src = (Array)v;
                var arr = Array.CreateInstance(t.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CloneValue(src.GetValue(i), t.GetElementType(), map), i);
                return arr;
            }
            if (v is System.Collections.IList list)
            {
                var el = t.GetGenericArguments()[0];
                var copy = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CloneValue(item, el, map));
                return copy;
            }
            var obj = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, obj, map);
            return obj;
        }
    }
}
