// Stand-in for the Unity engine: Random, the engine's exceptions and the social-platform interfaces.
using System;

namespace UnityEngine
{
    /// <summary>Random numbers (System.Random, reseeded by seed or InitState).</summary>
    public static class Random
    {
        private static System.Random generator = new System.Random();
        private static int seedValue;

        /// <summary>Setting it restarts the sequence from that seed.</summary>
        public static int seed
        {
            get => seedValue;
            set
            {
                seedValue = value;
                generator = new System.Random(value);
            }
        }

        /// <summary>A number in 0..1 (both included).</summary>
        public static float value => (float)(generator.Next(0, 16777217) / 16777216.0);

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

        /// <summary>A float in min..max (both included).</summary>
        public static float Range(float min, float max) => min + (max - min) * value;

        /// <summary>An int in min..max-1 (min when max &lt;= min).</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);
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
