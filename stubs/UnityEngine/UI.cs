// Stand-in for Unity's UI: canvases, groups, texts, images, buttons and input fields.
using System;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    public enum TextAnchor { UpperCenter = 1, MiddleCenter = 4 }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] internal int m_SortingLayerID;
        [SerializeField] internal Camera m_Camera;

        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
        public int sortingLayerID { get => m_SortingLayerID; set => m_SortingLayerID = value; }
        public string sortingLayerName => SortingLayer.IDToName(m_SortingLayerID);
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] internal float m_Alpha = 1f;
        [SerializeField] internal bool m_Interactable = true;

        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    [Serializable]
    public class RectOffset
    {
        [SerializeField] internal int m_Top, m_Bottom;
        public int top { get => m_Top; set => m_Top = value; }
        public int bottom { get => m_Bottom; set => m_Bottom = value; }
    }
}

namespace UnityEngine.UI
{
    public sealed class CanvasScaler : Behaviour
    {
        [SerializeField] internal Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] internal float m_MatchWidthOrHeight;
        [SerializeField] internal float m_ReferencePixelsPerUnit = 100f;

        public Vector2 referenceResolution { get => m_ReferenceResolution; set => m_ReferenceResolution = value; }
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
        public float referencePixelsPerUnit { get => m_ReferencePixelsPerUnit; set => m_ReferencePixelsPerUnit = value; }
    }

    public class VerticalLayoutGroup : Behaviour
    {
        [SerializeField] internal float m_Spacing;
        [SerializeField] internal RectOffset m_Padding = new RectOffset();
        public float spacing { get => m_Spacing; set => m_Spacing = value; }
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
    }

    public abstract class Graphic : Behaviour
    {
        [SerializeField] internal Color m_Color = Color.white;
        [SerializeField] internal Material m_Material;

        public Color color { get => m_Color; set => m_Color = value; }
        public Material material { get => m_Material; set => m_Material = value; }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] internal Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] internal string m_Text = "";
        [SerializeField] internal int m_FontSize = 14;
        [SerializeField] internal float m_LineSpacing = 1f;
        [SerializeField] internal TextAnchor m_Alignment;

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        public float lineSpacing { get => m_LineSpacing; set => m_LineSpacing = value; }
        public TextAnchor alignment { get => m_Alignment; set => m_Alignment = value; }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color disabledColor { get; set; }
        public static ColorBlock defaultColorBlock => new ColorBlock { disabledColor = new Color(0.78431374f, 0.78431374f, 0.78431374f, 0.5019608f) };
    }

    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint }

        [SerializeField] internal bool m_Interactable = true;
        [SerializeField] internal ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] internal Transition m_Transition = Transition.ColorTint;

        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Transition transition { get => m_Transition; set => m_Transition = value; }

        /// <summary>Interactable, and every CanvasGroup above lets it be.</summary>
        public bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // Every CanvasGroup up to the root is consulted, as this stub has no
            // ignoreParentGroups, which in Unity ends the walk at that group.
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponents<CanvasGroup>().Any(g => g.enabled && !g.interactable)) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>A click reaches the button only while it is active and interactable.</summary>
        internal bool Press()
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            onClick.Invoke();
            return true;
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] internal string m_Text = "";
        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public SubmitEvent onEndEdit { get; } = new SubmitEvent();
    }
}
