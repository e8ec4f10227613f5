// Stand-in for the Unity engine: the Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNIHelper); there is no Java side, so calls do nothing and return default values (a Java object answers as a blank one; Pushwoosh's hardware id is the device's id; the app holds every permission it asks about).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Java object on the device (none here): calls do nothing and return default values; a call that returns a Java
    /// object returns a blank one, so calls on it do nothing too. A permission check answers granted.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal AndroidJavaObject()
        {
        }

        private static readonly System.Collections.Generic.List<string> calls = new System.Collections.Generic.List<string>();

        internal string className { get; set; }

        /// <summary>The void Java calls made, oldest first, as "method(arg, arg)" (stand-in only; EngineLoop.Reset clears them).</summary>
        public static System.Collections.Generic.IReadOnlyList<string> Calls => calls.ToArray();

        internal static void ClearCalls() => calls.Clear();

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName + "(" + string.Join(", ", args) + ")");
        }

        public T Call<T>(string methodName, params object[] args) =>
            methodName == "getPushwooshHWID" && typeof(T) == typeof(string) ? (T)(object)SystemInfo.deviceUniqueIdentifier : Blank<T>();

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args) =>
            methodName == "hasPermission" && typeof(T) == typeof(bool) ? (T)(object)true : Blank<T>();

        public T GetStatic<T>(string fieldName) => Blank<T>();

        public IntPtr GetRawObject() => IntPtr.Zero;

        private static T Blank<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject() : default;

        public void Dispose()
        {
        }
    }

    /// <summary>A Java class on the device (none here).</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            this.className = className;
        }
    }

    /// <summary>JNI helpers (no Java side: arrays convert to empty ones).</summary>
    public static class AndroidJNIHelper
    {
        public static ArrayType ConvertFromJNIArray<ArrayType>(IntPtr array) =>
            typeof(ArrayType).IsArray ? (ArrayType)(object)Array.CreateInstance(typeof(ArrayType).GetElementType(), 0) : default;
    }
}
