// Stand-in API: the player that runs the build's scene list, takes the player's commands and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Player
    {
        public static IList<SceneDef> Scenes { get; private set; } = new List<SceneDef>();
        /// <summary>Every line the stand-ins and the log printed since the start.</summary>
        public static readonly List<string> Printed = new List<string>();
        /// <summary>What the stand-ins show over the game (ads), by key; printed with the screen.</summary>
        public static readonly SortedDictionary<string, string> Shown = new SortedDictionary<string, string>();
        public static IReadOnlyList<string> Errors => World.Errors;
        public static bool Quiet { get; set; }

        public static void Print(string line)
        {
            Printed.Add(line);
            if (!Quiet) Console.WriteLine(line);
        }

        public static int SceneIndex(string nameOrIndex) =>
            int.TryParse(nameOrIndex, out var i) ? i : Scenes.Select((s, n) => (s, n)).First(x => x.s.Name == nameOrIndex).n;

        /// <summary>Starts a new world: everything from before is gone, time and randomness start over, then the scene loads.</summary>
        public static void Start(IList<SceneDef> scenes, string scene = "0", string dataPath = null, int width = 1080, int height = 1920,
            string productName = "Game", string identifier = "com.example.game")
        {
            World.Reset();
            PlayerLoop.RaiseReset();
            Printed.Clear();
            Shown.Clear();
            Time.Reset();
            Input.Reset();
            Debug.Reset();
            Physics2D.Reset();
            SceneManagement.SceneManager.Reset();
            Random.InitState(1);
            Scenes = scenes;
            Screen.width = width;
            Screen.height = height;
            Application.productName = productName;
            Application.identifier = identifier;
            Application.persistentDataPath = Path.GetFullPath(dataPath ?? Path.Combine(Environment.CurrentDirectory, "savedata"));
            Directory.CreateDirectory(Application.persistentDataPath);
            foreach (var m in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine")).SelectMany(SafeTypes)
                         .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                         .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)))
                m.Invoke(null, null);
            SceneManagement.SceneManager.LoadNow(SceneIndex(scene));
        }

        static IEnumerable<Type> SafeTypes(Assembly a)
        {
            try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        public static void Frame() => World.Frame();

        public static void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60f); i < n; i++) Frame();
        }

        static void MouseFrame(Vector2 pos, bool down, bool held, bool up)
        {
            Input.mousePosition = pos;
            Input._Down = down; Input._Held = held; Input._Up = up;
            Frame();
            Input._Down = Input._Up = false;
        }

        /// <summary>Press and release at a screen point (pixels from the lower left; the centre by default).</summary>
        public static void Tap(float? x = null, float? y = null)
        {
            var p = new Vector2(x ?? Screen.width / 2f, y ?? Screen.height / 2f);
            MouseFrame(p, true, true, false);
            MouseFrame(p, false, false, true);
        }

        static void Stroke(Vector2 from, Vector2 to, int steps)
        {
            MouseFrame(from, true, true, false);
            for (int i = 1; i < steps; i++) MouseFrame(from + (to - from) * ((float)i / steps), false, true, false);
            MouseFrame(to, false, false, true);
        }

        public static void Swipe(float x0, float y0, float x1, float y1) => Stroke(new Vector2(x0, y0), new Vector2(x1, y1), 10);
        public static void Drag(float x0, float y0, float x1, float y1) => Stroke(new Vector2(x0, y0), new Vector2(x1, y1), 30);

        static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

        static IEnumerable<T> Named<T>(string name) where T : Component =>
            World.SceneObjects().Where(go => go.activeInHierarchy && (PathOf(go) == name || PathOf(go).EndsWith("/" + name)))
                .Select(go => go.GetComponent<T>()).Where(c => c != null);

        /// <summary>Clicks the button with that name or path (its end is enough), or with `NAME#N` the N-th of them as `screen` lists them; false if none could take the click.</summary>
        public static bool Click(string name)
        {
            var n = name.LastIndexOf('#');
            var button = n < 0 ? Named<Button>(name).FirstOrDefault(b => b.isActiveAndEnabled && b.IsInteractable())
                : Named<Button>(name[..n]).Where(b => b.isActiveAndEnabled).ElementAtOrDefault(int.Parse(name[(n + 1)..]) - 1);
            if (button == null || !button.IsInteractable()) { Print($"click {name}: no active, interactable button of that name"); return false; }
            button.Press();
            Frame();
            return true;
        }

        /// <summary>Types into the input field and ends the edit.</summary>
        public static bool Type(string name, string text)
        {
            var field = Named<InputField>(name).FirstOrDefault(f => f.isActiveAndEnabled && f.IsInteractable());
            if (field == null) { Print($"type {name}: no active input field of that name"); return false; }
            field.text = text;
            field.onEndEdit.Invoke(text);
            Frame();
            return true;
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool pause)
        {
            foreach (var mb in World.Behaviours.ToList())
                if (mb._Awoken && mb.isActiveAndEnabled && mb.gameObject.InScene) Messages.Send(mb, "OnApplicationPause", pause);
            Frame();
        }

        /// <summary>What is shown: the fade, the sounds playing, the stand-ins' overlays, and each enabled canvas's active texts, images, buttons and input fields.</summary>
        public static string ScreenText()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"=== screen: {SceneManagement.SceneManager.GetActiveScene().name}, {Time.time:F2} s ===");
            foreach (var (color, _) in GUI.Draws.Where(d => d.color.a > 0f))
                sb.AppendLine($"fade: {(color.r > 0.5f ? "white" : "black")} {color.a:F2}");
            foreach (var a in World.OfType<AudioSource>().Where(a => a.isPlaying && a.gameObject.InScene))
                sb.AppendLine($"sound: {a.clip.name}{(a.loop ? " (loop)" : "")}{(a.mute ? " (muted)" : "")}");
            foreach (var kv in Shown) sb.AppendLine(kv.Value);
            foreach (var canvas in World.OfType<Canvas>().Where(c => c.isActiveAndEnabled && c.gameObject.InScene).ToList())
            {
                if (canvas.transform.parent != null && canvas.transform.parent.GetComponentInParent<Canvas>() != null) continue;
                sb.AppendLine($"[{PathOf(canvas.gameObject)}]");
                Describe(canvas.gameObject, "", sb, true);
            }
            return sb.ToString();
        }

        static void Describe(GameObject go, string path, StringBuilder sb, bool top)
        {
            if (!go.activeInHierarchy) return;
            if (!top)
            {
                var sub = go.GetComponent<Canvas>();
                if (sub != null && !sub.enabled) return;
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled) sb.AppendLine($"  {path}: \"{text.text.Replace("\n", "\\n")}\"");
                var image = go.GetComponent<Image>();
                if (image != null && image.enabled && image.sprite != null) sb.AppendLine($"  {path}: <{image.sprite.name}>");
                var button = go.GetComponent<Button>();
                if (button != null && button.enabled) sb.AppendLine($"  {path} [button{(button.IsInteractable() ? "" : ", disabled")}]");
                var input = go.GetComponent<InputField>();
                if (input != null && input.enabled) sb.AppendLine($"  {path} [input \"{input.text}\"{(input.IsInteractable() ? "" : ", disabled")}]");
            }
            foreach (Transform ch in go.transform)
                Describe(ch.gameObject, top ? ch.name : path + "/" + ch.name, sb, false);
        }

        /// <summary>The start command: `[scene] [--data DIR] [--screen WxH]`, then one command a line from standard input.</summary>
        public static void Run(string[] args, IList<SceneDef> scenes, string productName = "Game", string identifier = "com.example.game")
        {
            string scene = "0", data = null;
            int w = 1080, h = 1920;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data") data = args[++i];
                else if (args[i] == "--screen") { var p = args[++i].Split('x'); w = int.Parse(p[0]); h = int.Parse(p[1]); }
                else scene = args[i];
            }
            Start(scenes, scene, data, w, h, productName, identifier);
            Console.WriteLine($"player: scene {SceneManagement.SceneManager.GetActiveScene().name}, screen {w}x{h}, data {Application.persistentDataPath}");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (Console.IsInputRedirected) Console.WriteLine("> " + line);
                if (!Command(line)) break;
            }
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one player command; false on quit.</summary>
        public static bool Command(string line)
        {
            var p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (p[0])
                {
                    case "wait": Wait(F(p[1])); break;
                    case "tap": if (p.Length >= 3) Tap(F(p[1]), F(p[2])); else Tap(); break;
                    case "swipe": Swipe(F(p[1]), F(p[2]), F(p[3]), F(p[4])); break;
                    case "drag": Drag(F(p[1]), F(p[2]), F(p[3]), F(p[4])); break;
                    case "click": Click(p[1]); break;
                    case "type": Type(p[1], line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries).Skip(2).FirstOrDefault() ?? ""); break;
                    case "pause": ApplicationPause(true); break;
                    case "resume": ApplicationPause(false); break;
                    case "screen": Console.Write(ScreenText()); break;
                    case "quit": return false;
                    default: Console.WriteLine("commands: wait SECONDS | tap [X Y] | swipe X0 Y0 X1 Y1 | drag X0 Y0 X1 Y1 | click NAME | type NAME TEXT | pause | resume | screen | quit"); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine($"{p[0]}: {e.Message}");
            }
            return true;
        }
    }
}
