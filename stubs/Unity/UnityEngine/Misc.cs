// Stand-in for the Unity engine: Random, the engine's exceptions and the social-platform interfaces.
using System;

namespace UnityEngine
{
    /// <summary>Random numbers (System.Random, reseeded by seed or InitState).</summary>
    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int seedValue = Environment.TickCount;

        public static int seed
        {
            get => seedValue;
            set => InitState(value);
        }

        /// <summary>A number in 0..1 (both included).</summary>
        public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

        public static Vector3 insideUnitSphere => onUnitSphere * (float)Math.Pow(value, 1.0 / 3.0);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = Range(0f, 2f * Mathf.PI);
                float radius = (float)Math.Sqrt(value);
                return new Vector2((float)Math.Cos(angle) * radius, (float)Math.Sin(angle) * radius);
            }
        }

        /// <summary>A point on the sphere of radius 1.</summary>
        public static Vector3 onUnitSphere
        {
            get
            {
                float z = Range(-1f, 1f);
                float angle = Range(0f, 2f * Mathf.PI);
                float r = (float)Math.Sqrt(1f - z * z);
                return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
            }
        }

        public static Quaternion rotation => Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f));

        public static void InitState(int seed)
        {
            seedValue = seed;
            generator = new System.Random(seed);
        }

        /// <summary>A float in min..max (both included).</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in min..max-1 (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        public static Color ColorHSV() => new Color(value, value, value, 1f);
    }

    /// <summary>An engine error.</summary>
    public class UnityException : SystemException
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>A component that was asked for is missing.</summary>
    public class MissingComponentException : SystemException
    {
        public MissingComponentException()
        {
        }

        public MissingComponentException(string message) : base(message)
        {
        }

        public MissingComponentException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>A destroyed object was used.</summary>
    public class MissingReferenceException : SystemException
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message) : base(message)
        {
        }

        public MissingReferenceException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>A reference that was never assigned was used.</summary>
    public class UnassignedReferenceException : SystemException
    {
        public UnassignedReferenceException()
        {
        }

        public UnassignedReferenceException(string message) : base(message)
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>The state of a user.</summary>
    public enum UserState
    {
        Online = 0,
        OnlineAndAway = 1,
        OnlineAndBusy = 2,
        Offline = 3,
        Playing = 4,
    }

    /// <summary>A user of a social platform.</summary>
    public interface IUserProfile
    {
        string userName { get; }

        string id { get; }

        bool isFriend { get; }

        UserState state { get; }

        Texture2D image { get; }
    }

    /// <summary>The signed-in user of a social platform.</summary>
    public interface ILocalUser : IUserProfile
    {
        IUserProfile[] friends { get; }

        bool authenticated { get; }

        bool underage { get; }

        void Authenticate(Action<bool> callback);

        void Authenticate(Action<bool, string> callback);

        void LoadFriends(Action<bool> callback);
    }
}
