// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle) and Gizmos; they draw nothing, and no button is ever pressed.
using System;

namespace UnityEngine
{
    /// <summary>Anchors of text in a box.</summary>
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8,
    }

    /// <summary>Font styles.</summary>
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3,
    }

    /// <summary>The look of a GUI style in one state.</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;

        public Texture2D background { get; set; }
    }

    /// <summary>The look of a GUI element.</summary>
    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            if (other != null)
            {
                alignment = other.alignment;
                fontSize = other.fontSize;
                fontStyle = other.fontStyle;
                wordWrap = other.wordWrap;
                normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
            }
        }

        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public GUIStyleState hover { get; set; } = new GUIStyleState();

        public GUIStyleState active { get; set; } = new GUIStyleState();

        public TextAnchor alignment { get; set; }

        public int fontSize { get; set; }

        public FontStyle fontStyle { get; set; }

        public bool wordWrap { get; set; }

        public Font font { get; set; }
    }

    /// <summary>A set of GUI styles.</summary>
    public class GUISkin : Object
    {
        public GUIStyle box { get; set; } = new GUIStyle();

        public GUIStyle label { get; set; } = new GUIStyle();

        public GUIStyle button { get; set; } = new GUIStyle();

        public GUIStyle textField { get; set; } = new GUIStyle();

        public GUIStyle window { get; set; } = new GUIStyle();
    }

    /// <summary>A layout option of GUILayout.</summary>
    public sealed class GUILayoutOption
    {
        internal GUILayoutOption()
        {
        }
    }

    /// <summary>The immediate-mode GUI: draws nothing; buttons and toggles return their unpressed value.</summary>
    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static GUISkin skin { get; set; } = new GUISkin();

        public static Color color { get; set; } = Color.white;

        public static Color backgroundColor { get; set; } = Color.white;

        public static Color contentColor { get; set; } = Color.white;

        public static bool enabled { get; set; } = true;

        public static int depth { get; set; }

        public static bool changed { get; set; }

        public static void Label(Rect position, string text)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }

        public static void Label(Rect position, Texture image)
        {
        }

        public static void Box(Rect position, string text)
        {
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
        }

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static bool Button(Rect position, string text) => false;

        public static bool Button(Rect position, string text, GUIStyle style) => false;

        public static bool Button(Rect position, Texture image) => false;

        public static bool Toggle(Rect position, bool value, string text) => value;

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style) => value;

        public static string TextField(Rect position, string text) => text;

        public static string TextField(Rect position, string text, int maxLength) => text;

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) => value;

        public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) => value;

        public static void BeginGroup(Rect position)
        {
        }

        public static void BeginGroup(Rect position, string text)
        {
        }

        public static void EndGroup()
        {
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) => clientRect;

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) => clientRect;

        public static void DragWindow()
        {
        }

        public static void DragWindow(Rect position)
        {
        }
    }

    /// <summary>The automatic-layout GUI: draws nothing; buttons return false.</summary>
    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) => new GUILayoutOption();

        public static GUILayoutOption Height(float height) => new GUILayoutOption();

        public static GUILayoutOption MinWidth(float minWidth) => new GUILayoutOption();

        public static GUILayoutOption MaxWidth(float maxWidth) => new GUILayoutOption();

        public static GUILayoutOption MinHeight(float minHeight) => new GUILayoutOption();

        public static GUILayoutOption MaxHeight(float maxHeight) => new GUILayoutOption();

        public static GUILayoutOption ExpandWidth(bool expand) => new GUILayoutOption();

        public static GUILayoutOption ExpandHeight(bool expand) => new GUILayoutOption();

        public static void Label(string text, params GUILayoutOption[] options)
        {
        }

        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void Box(string text, params GUILayoutOption[] options)
        {
        }

        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static bool Button(string text, params GUILayoutOption[] options) => false;

        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => false;

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options) => value;

        public static string TextField(string text, params GUILayoutOption[] options) => text;

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => value;

        public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) => value;

        public static void Space(float pixels)
        {
        }

        public static void FlexibleSpace()
        {
        }

        public static void BeginArea(Rect screenRect)
        {
        }

        public static void BeginArea(Rect screenRect, string text)
        {
        }

        public static void EndArea()
        {
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
        }

        public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndHorizontal()
        {
        }

        public static void BeginVertical(params GUILayoutOption[] options)
        {
        }

        public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options)
        {
        }

        public static void EndVertical()
        {
        }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;

        public static void EndScrollView()
        {
        }
    }

    /// <summary>Editor gizmos: draw nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }

        public static void DrawSphere(Vector3 center, float radius)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawIcon(Vector3 center, string name)
        {
        }
    }
}
