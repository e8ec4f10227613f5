// Stand-in for the Unity engine: Screen (a fixed 1280x720 screen), SleepTimeout, Input (a key or the mouse button only while a test presses it, where it puts it), Gyroscope and TouchScreenKeyboard.
namespace UnityEngine
{
    /// <summary>The screen: 1280x720 pixels at 160 dpi.</summary>
    public static class Screen
    {
        public static int width => 1280;

        public static int height => 720;

        public static float dpi => 160f;

        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Values of Screen.sleepTimeout.</summary>
    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>Keyboard keys.</summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    /// <summary>Input: no touch; a key only during EngineLoop.PressKey, the mouse button only during EngineLoop.Tap or Swipe (at the point they give); axes read 0.</summary>
    public static class Input
    {
        public static Vector3 mousePosition => mousePoint;

        public static Gyroscope gyro { get; } = new Gyroscope();

        public static bool GetMouseButton(int button) => button == 0 && mouseButtonHeld;

        /// <summary>Held only between the frames of EngineLoop.Tap or Swipe.</summary>
        internal static bool mouseButtonHeld;

        /// <summary>Where EngineLoop.Swipe puts the mouse; the screen's corner otherwise.</summary>
        internal static Vector3 mousePoint;

        /// <summary>Down only in the frame of EngineLoop.PressKey.</summary>
        internal static KeyCode keyDown;

        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;

        public static float GetAxis(string axisName) => 0f;
    }

    /// <summary>The device's gyroscope, at rest.</summary>
    public class Gyroscope
    {
        internal Gyroscope()
        {
        }

        public bool enabled { get; set; }

        public Quaternion attitude => Quaternion.identity;

        public Vector3 rotationRateUnbiased => Vector3.zero;
    }

    /// <summary>Kinds of on-screen keyboard.</summary>
    public enum TouchScreenKeyboardType
    {
        Default = 0,
    }

    /// <summary>The on-screen keyboard: not supported here; one that is opened anyway is done at once with its text.</summary>
    public class TouchScreenKeyboard
    {
        public static bool hideInput { get; set; }

        public static bool isSupported => false;

        public string text { get; set; } = string.Empty;

        public bool done => true;

        public bool wasCanceled => false;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) =>
            new TouchScreenKeyboard { text = text ?? string.Empty };
    }
}
