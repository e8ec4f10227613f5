// Stand-in for the Unity engine: Screen (a fixed 1280x720 screen), SleepTimeout, Input, Touch, Gyroscope and TouchScreenKeyboard.
using System;

namespace UnityEngine
{
    /// <summary>Screen orientations (kept, unused).</summary>
    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3,
    }

    /// <summary>The screen: 1280x720 pixels at 160 dpi.</summary>
    public static class Screen
    {
        public static int width => 1280;

        public static int height => 720;

        public static float dpi => 160f;

        public static bool fullScreen { get; set; }

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }

    /// <summary>Values of Screen.sleepTimeout.</summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Touch phases.</summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    /// <summary>A finger on the screen (there are none here).</summary>
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }

        public int tapCount { get; set; }
    }

    /// <summary>Keyboard keys.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        D = 100,
        S = 115,
        W = 119,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282,
        Mouse0 = 323,
        Mouse1 = 324,
    }

    /// <summary>Input: no touches, no mouse button, no key is ever pressed; axes read 0.</summary>
    public static class Input
    {
        private static readonly Gyroscope gyroscope = new Gyroscope();

        public static Touch[] touches => new Touch[0];

        public static int touchCount => 0;

        public static bool touchSupported => false;

        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition => Vector3.zero;

        public static Vector2 mouseScrollDelta => Vector2.zero;

        public static Vector3 acceleration => Vector3.zero;

        public static bool anyKey => false;

        public static bool anyKeyDown => false;

        public static string inputString => string.Empty;

        public static Gyroscope gyro => gyroscope;

        public static Touch GetTouch(int index) => throw new ArgumentException("Index out of bounds.");

        public static bool GetMouseButton(int button) => false;

        public static bool GetMouseButtonDown(int button) => false;

        public static bool GetMouseButtonUp(int button) => false;

        public static bool GetKey(KeyCode key) => false;

        public static bool GetKey(string name) => false;

        public static bool GetKeyDown(KeyCode key) => false;

        public static bool GetKeyDown(string name) => false;

        public static bool GetKeyUp(KeyCode key) => false;

        public static bool GetKeyUp(string name) => false;

        public static bool GetButton(string buttonName) => false;

        public static bool GetButtonDown(string buttonName) => false;

        public static bool GetButtonUp(string buttonName) => false;

        public static float GetAxis(string axisName) => 0f;

        public static float GetAxisRaw(string axisName) => 0f;
    }

    /// <summary>The device's gyroscope (at rest).</summary>
    public class Gyroscope
    {
        internal Gyroscope()
        {
        }

        public bool enabled { get; set; }

        public Quaternion attitude => Quaternion.identity;

        public Vector3 rotationRate => Vector3.zero;

        public Vector3 rotationRateUnbiased => Vector3.zero;

        public Vector3 gravity => new Vector3(0f, -1f, 0f);

        public Vector3 userAcceleration => Vector3.zero;

        public float updateInterval { get; set; } = 0.0167f;
    }

    /// <summary>Kinds of on-screen keyboard.</summary>
    public enum TouchScreenKeyboardType
    {
        Default = 0,
        ASCIICapable = 1,
        NumbersAndPunctuation = 2,
        URL = 3,
        NumberPad = 4,
        PhonePad = 5,
        NamePhonePad = 6,
        EmailAddress = 7,
    }

    /// <summary>The on-screen keyboard (never shown).</summary>
    public class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }

        public static bool isSupported => false;

        public static bool visible => false;

        public string text { get; set; } = string.Empty;

        public bool active { get; set; }

        public bool done => true;

        public bool wasCanceled => false;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false) =>
            new TouchScreenKeyboard { text = text ?? string.Empty };
    }
}
