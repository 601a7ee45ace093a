// Stand-in for Unity's camera, renderers, art assets (blank placeholders), particles, animator, audio and IMGUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] internal float m_OrthographicSize = 5f;

        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main => World.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera") && c.gameObject.InScene);

        /// <summary>
        /// Treats the camera as orthographic and unrotated, where Unity uses its real projection
        /// and rotation; with size 5 and the default 1080 by 1920 screen, viewport x of 1 lands
        /// 2.8125 right of the camera.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            var p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        /// <summary>
        /// The ray always points along world forward and starts at the camera's own depth, ignoring
        /// rotation and the near clip plane that Unity uses.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0f)), Vector3.forward);
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) { this.width = width; this.height = height; }
        /// <summary>
        /// No pixels are kept, unlike Unity's SetPixel and Apply.
        /// </summary>
        public void SetPixel(int x, int y, Color color) { }
        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    /// <summary>Blank placeholder art: only a name and a size.</summary>
    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }
        /// <summary>
        /// Bounds are centred at zero whatever pivot was given, whereas Unity offsets them by the
        /// sprite's pivot.
        /// </summary>
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
    }

    public sealed class Shader : Object
    {
        public bool isSupported => true;
        /// <summary>
        /// Never null, unlike Unity for an unknown shader.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Nothing is drawn here, so the values set on it go nowhere.</summary>
    public sealed class Material : Object
    {
        public Shader shader { get; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public void SetFloat(string name, float value) { }
        public void SetVector(string name, Vector4 value) { }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn here.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat) { }
    }

    public class Renderer : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] internal int m_SortingOrder;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder { get => m_SortingOrder; set => m_SortingOrder = value; }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] internal Sprite m_Sprite;
        [SerializeField] internal Color m_Color = Color.white;
        [SerializeField] internal Vector2 m_Size = Vector2.one;

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Color color { get => m_Color; set => m_Color = value; }
        public Vector2 size { get => m_Size; set => m_Size = value; }

        public Bounds bounds
        {
            get
            {
                var s = m_Sprite != null ? m_Sprite.bounds.size : Vector3.zero;
                return new Bounds(transform.position, Vector3.Scale(s, transform.lossyScale));
            }
        }
    }

    /// <summary>Plays for its duration after it is enabled, then is no longer alive.</summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField] internal float m_Duration = 1f;
        [SerializeField] internal int m_MaxParticles = 1000;
        [SerializeField] internal float m_RateOverTime = 10f;
        float _StartTime = float.NegativeInfinity;

        public struct MainModule
        {
            readonly ParticleSystem _System;
            internal MainModule(ParticleSystem s) { _System = s; }
            public int maxParticles { get => _System.m_MaxParticles; set => _System.m_MaxParticles = value; }
        }

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float v) => new MinMaxCurve(v);
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _System;
            internal EmissionModule(ParticleSystem s) { _System = s; }
            public MinMaxCurve rateOverTime { get => new MinMaxCurve(_System.m_RateOverTime); set => _System.m_RateOverTime = value.constant; }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public void Play() => _StartTime = Time.time;
        public bool IsAlive() => Time.time - _StartTime < m_Duration;
        internal override void EngineEnable() => Play();
    }

    public sealed class Animator : Behaviour { }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Keeps what it plays; a clip ends after its length in real time unless it loops.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] internal AudioClip m_Clip;
        [SerializeField] internal float m_Volume = 1f;
        [SerializeField] internal bool m_Loop;
        [SerializeField] internal bool m_Mute;
        bool _Playing, _Paused;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public float time { get; set; }
        public bool isPlaying => _Playing && !_Paused;

        public void Play() { _Playing = m_Clip != null; _Paused = false; time = 0f; }
        public void Stop() { _Playing = false; _Paused = false; time = 0f; }
        public void Pause() => _Paused = true;
        public void UnPause() => _Paused = false;

        internal void Advance(float dt)
        {
            if (!isPlaying || _Destroyed) return;
            time += dt;
            if (time < m_Clip.length) return;
            if (m_Loop) time -= m_Clip.length; else Stop();
        }
    }

    public sealed class GUIStyleState { public Color textColor { get; set; } }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>IMGUI: draws are recorded for the screen, nothing is rendered.</summary>
    public static class GUI
    {
        internal static readonly List<(Color color, Rect rect)> Draws = new List<(Color, Rect)>();
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        internal static void BeginFrame() { Draws.Clear(); color = Color.white; matrix = Matrix4x4.identity; }
        public static void DrawTexture(Rect position, Texture image) => Draws.Add((color, position));
        public static void Label(Rect position, string text, GUIStyle style) { }
        /// <summary>
        /// Always false, so no IMGUI button can be clicked here; Unity returns true on the frame it
        /// is clicked.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) => false;
    }

    public static class GUIUtility
    {
        /// <summary>
        /// Leaves GUI.matrix untouched, unlike Unity, which scales it around the pivot.
        /// </summary>
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
    }
}
