// Stand-in for Unity's runtime services: time, input, screen, application, logging, resources and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A fixed 60 frames per second; deltaTime is timeScale / 60.</summary>
    public static class Time
    {
        internal static bool _InFixed;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime => _InFixed ? fixedDeltaTime : timeScale / 60f;
        public static float unscaledDeltaTime => 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Counts simulated frames at 1/60 s each, not wall-clock time as Unity does.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Reset() { timeScale = 1f; time = 0f; unscaledTime = 0f; frameCount = 0; _InFixed = false; }
        internal static void BeginFrame() { frameCount++; time += timeScale / 60f; unscaledTime += 1f / 60f; }
    }

    /// <summary>The mouse as the player's commands move and press it.</summary>
    public static class Input
    {
        internal static bool _Down, _Up, _Held;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever reported; Unity would also report the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && _Up;
        public static bool GetMouseButton(int button) => button == 0 && _Held;
        internal static void Reset() { _Down = _Up = _Held = false; mousePosition = Vector3.zero; }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1080;
        public static int height { get; internal set; } = 1920;
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects => true;
    }

    public static class Application
    {
        /// <summary>
        /// A folder under the working directory, not Unity's per-platform application data path.
        /// </summary>
        public static string persistentDataPath { get; internal set; } = Path.Combine(Environment.CurrentDirectory, "savedata");
        public static string productName { get; internal set; } = "Game";
        public static string identifier { get; internal set; } = "com.example.game";

        /// <summary>The phone would open the address in its browser; here it is printed.</summary>
        public static void OpenURL(string url) => Player.Print("[browser] open " + url);
    }

    public interface ILogger { bool logEnabled { get; set; } }

    public static class Debug
    {
        sealed class Logger : ILogger { public bool logEnabled { get; set; } = true; }
        static readonly Logger _Logger = new Logger();
        public static ILogger unityLogger => _Logger;

        public static void Log(object message) { if (_Logger.logEnabled) Player.Print("[log] " + message); }
        internal static void Reset() => _Logger.logEnabled = true;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) { var o = (ScriptableObject)Activator.CreateInstance(type, true); o.name = type.Name; return o; }
    }

    /// <summary>Loads text assets from the Resources folder beside the program.</summary>
    public static class Resources
    {
        internal static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static T Load<T>(string path) where T : Object
        {
            // Only TextAsset or Object loads; sprites, prefabs and other assets that Unity would
            // load give null here. The first matching file by sorted name is read, so path "a"
            // with a.json and a.txt present returns the text of a.json.
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            var dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
            return file == null ? null : (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    /// <summary>Fills an object's serialized fields from JSON, as Unity's JsonUtility does.</summary>
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object target)
        {
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            Fill(doc.RootElement, target);
        }

        static void Fill(System.Text.Json.JsonElement e, object target)
        {
            foreach (var f in Serialization.Fields(target.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(target, Read(v, f.FieldType, f.GetValue(target)));
        }

        static object Read(System.Text.Json.JsonElement e, Type t, object current)
        {
            if (typeof(Object).IsAssignableFrom(t)) return current;
            if (t == typeof(string)) return e.GetString();
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsEnum) return Enum.ToObject(t, e.GetInt32());
            if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t);
            if (t.IsGenericType)
            {
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                var el = t.GetGenericArguments()[0];
                foreach (var item in e.EnumerateArray()) list.Add(Read(item, el, el.IsValueType ? Activator.CreateInstance(el) : null));
                return list;
            }
            var obj = current ?? Activator.CreateInstance(t, true);
            Fill(e, obj);
            return obj;
        }
    }

    public static class LayerMask
    {
        /// <summary>
        /// Only the built-in layer names are known; a user layer that Unity would number from
        /// project settings gives -1.
        /// </summary>
        public static int NameToLayer(string name) => name switch { "Default" => 0, "TransparentFX" => 1, "Ignore Raycast" => 2, "Water" => 4, "UI" => 5, _ => -1 };
    }

    public static class SortingLayer
    {
        static readonly List<string> _Names = new List<string> { "Default" };
        /// <summary>
        /// An unknown name is added and gets the next index, so the first new name gets 1; Unity
        /// does not add sorting layers this way.
        /// </summary>
        public static int NameToID(string name)
        {
            if (!_Names.Contains(name)) _Names.Add(name);
            return _Names.IndexOf(name);
        }
        internal static string IDToName(int id) => id >= 0 && id < _Names.Count ? _Names[id] : "";
    }

    /// <summary>Stand-in API: one entry of the build's scene list, composed in code.</summary>
    public sealed class SceneDef
    {
        public string Name { get; }
        public Action Build { get; }
        public SceneDef(string name, Action build) { Name = name; Build = build; }
    }

    /// <summary>Stand-in API: sets a serialized field (public or [SerializeField]) the way Unity's scene loader does.</summary>
    public static class Serialized
    {
        public static T Set<T>(this T target, string field, object value) where T : Object
        {
            var f = Serialization.Fields(target.GetType()).FirstOrDefault(x => x.Name == field)
                ?? throw new ArgumentException($"{target.GetType().Name} has no serialized field {field}");
            f.SetValue(target, Convert(value, f.FieldType));
            return target;
        }

        /// <summary>Lists from any sequence, numbers across types, and a [Serializable] class from an object whose properties name its fields.</summary>
        static object Convert(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            if (t.IsPrimitive) return System.Convert.ChangeType(v, t);
            if (v is System.Collections.IEnumerable seq && !(v is string))
            {
                var el = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = seq.Cast<object>().Select(x => Convert(x, el)).ToList();
                if (t.IsArray) { var arr = Array.CreateInstance(el, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); return arr; }
                var list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            var obj = Activator.CreateInstance(t, true);
            foreach (var p in v.GetType().GetProperties())
            {
                var f = Serialization.Fields(t).FirstOrDefault(x => x.Name == p.Name) ?? throw new ArgumentException($"{t.Name} has no serialized field {p.Name}");
                f.SetValue(obj, Convert(p.GetValue(v), f.FieldType));
            }
            return obj;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static int _Pending = -1;
        static int _Active = -1;

        public static void LoadScene(int buildIndex) => _Pending = buildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = _Active, name = _Active >= 0 ? Player.Scenes[_Active].Name : "" };

        internal static void Reset() { _Pending = -1; _Active = -1; }

        internal static void LoadNow(int index)
        {
            _Active = index;
            World.LoadScene(Player.Scenes[index]);
        }

        internal static void LoadPending()
        {
            if (_Pending < 0) return;
            var i = _Pending;
            _Pending = -1;
            if (i >= Player.Scenes.Count) { World.ReportError(new ArgumentException($"Scene with build index {i} couldn't be loaded because it is not in the build's scene list")); return; }
            LoadNow(i);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> _Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _Calls.Add(call);
        public void RemoveListener(UnityAction call) => _Calls.Remove(call);
        public void Invoke() { foreach (var c in _Calls.ToList()) c(); }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> _Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => _Calls.Add(call);
        public void Invoke(T0 arg) { foreach (var c in _Calls.ToList()) c(arg); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public class BaseEventData { }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Calls the function on every active and enabled component of the object that implements T; true if there was one.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = target.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
            foreach (var h in handlers) World.Guard(() => functor(h, eventData));
            return handlers.Count > 0;
        }
    }
}
