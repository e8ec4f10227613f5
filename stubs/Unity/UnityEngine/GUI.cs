// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle); it draws nothing, and a button is pressed only by a test's own EngineLoop.ClickGUIButton.
namespace UnityEngine
{
    /// <summary>Anchors of text in a box.</summary>
    public enum TextAnchor
    {
        MiddleLeft = 3,
        MiddleCenter = 4,
    }

    /// <summary>The look of a GUI style in one state.</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    /// <summary>The look of a GUI element.</summary>
    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            alignment = other.alignment;
            normal.textColor = other.normal.textColor;
        }

        public GUIStyleState normal { get; } = new GUIStyleState();

        public TextAnchor alignment { get; set; }
    }

    /// <summary>A set of GUI styles.</summary>
    public class GUISkin : Object
    {
        public GUIStyle box { get; } = new GUIStyle();

        public GUIStyle label { get; } = new GUIStyle();
    }

    /// <summary>A layout option of GUILayout.</summary>
    public sealed class GUILayoutOption
    {
    }

    /// <summary>The immediate-mode GUI: draws nothing; a button returns true only in the frame a test clicks it, toggles and sliders their value.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>The text of the button that a test's EngineLoop.ClickGUIButton holds pressed for one frame.</summary>
        internal static string clickedButton;

        public static GUISkin skin { get; } = new GUISkin();

        public static Color color { get; set; } = Color.white;

        public static bool enabled { get; set; } = true;

        public static void Label(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text) => IsClicked(text);

        public static bool Toggle(Rect position, bool value, string text) => value;

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;

        public static void BeginGroup(Rect position)
        {
        }

        public static void EndGroup()
        {
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;

        public static void DragWindow(Rect position)
        {
        }

        internal static bool IsClicked(string text) => enabled && text != null && text == clickedButton;
    }

    /// <summary>The automatic-layout GUI: draws nothing; a button returns true only in the frame a test clicks it, sliders their value.</summary>
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options) => GUI.IsClicked(text);

        public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) => value;

        public static void Space(float pixels)
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
