// Stand-in for the Unity engine: UnityEngine.Assertions (a failed assertion logs an error, as in a player build with asserts on).
namespace UnityEngine.Assertions
{
    /// <summary>Assertions that log an Assert message when they fail.</summary>
    public static class Assert
    {
        public static void IsTrue(bool condition) => IsTrue(condition, null);

        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                // A failed assertion is logged here with LogError, as an Error; Unity logs it with
                // Debug.LogAssertion, as an Assert, or throws AssertionException when
                // Assert.raiseExceptions is set.
                Debug.LogError("Assertion failed. Value was False" + (message != null ? "\n" + message : string.Empty));
            }
        }

        public static void IsFalse(bool condition) => IsTrue(!condition, null);

        public static void IsFalse(bool condition, string message) => IsTrue(!condition, message);

        public static void IsNotNull(object value) => IsNotNull(value, null);

        public static void IsNotNull(object value, string message) => IsTrue(!IsNullValue(value), message ?? "Value was Null");

        public static void IsNull(object value) => IsNull(value, null);

        public static void IsNull(object value, string message) => IsTrue(IsNullValue(value), message ?? "Value was not Null");

        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);

        public static void AreEqual<T>(T expected, T actual, string message) =>
            IsTrue(Equals(expected, actual), message ?? $"Values are not equal. Expected: {expected} == {actual}");

        private static bool IsNullValue(object value) => value == null || (value is Object o && !o);
    }
}
