// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, Animator and AnimationCurve; they keep their settings and move nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>How an animation wraps at its end.</summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    /// <summary>An animation clip: its name, length and wrap mode (no curves).</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public WrapMode wrapMode { get; set; }
    }

    /// <summary>The state of a clip in an Animation.</summary>
    public class AnimationState
    {
        internal AnimationState(AnimationClip clip) => this.clip = clip;

        public AnimationClip clip { get; }

        public string name => clip.name;

        public bool enabled { get; set; }

        public float normalizedTime { get; set; }

        public float speed { get; set; } = 1f;

        public float normalizedSpeed { get; set; } = 1f;

        public float length => clip.length;
    }

    /// <summary>
    /// The legacy animation component. There is no prefab data here, so a clip of any name asked for exists, blank (length
    /// 0), unless set through clip. Play marks the clip as playing; nothing moves, and a clip that does not loop stops being
    /// played once its length of (scaled) time has passed.
    /// </summary>
    public class Animation : Behaviour
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        private AnimationClip defaultClip;
        private AnimationState playing;
        private float playStart;

        /// <summary>The default clip (a blank one named "Default" when none was set).</summary>
        public AnimationClip clip
        {
            get => defaultClip ?? (defaultClip = new AnimationClip { name = "Default" });
            set => defaultClip = value;
        }

        public bool isPlaying => IsPlaying(playing);

        public AnimationState this[string name] => GetState(name);

        public bool Play() => Play(clip.name);

        /// <summary>Marks the clip as playing from its start.</summary>
        public bool Play(string animation)
        {
            AnimationState state = GetState(animation);
            Stop();
            state.enabled = true;
            state.normalizedTime = 0f;
            playing = state;
            playStart = Time.time;
            return true;
        }

        public void CrossFade(string animation) => Play(animation);

        public bool IsPlaying(string name) => playing != null && playing.name == name && IsPlaying(playing);

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
            }

            playing = null;
        }

        public void Stop(string name)
        {
            if (playing != null && playing.name == name)
            {
                Stop();
            }
        }

        /// <summary>Samples the current state (nothing moves).</summary>
        public void Sample()
        {
        }

        private bool IsPlaying(AnimationState state)
        {
            if (state == null)
            {
                return false;
            }

            WrapMode mode = state.clip.wrapMode;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
            {
                return true;
            }

            float speed = Math.Abs(state.speed) > 1E-6f ? Math.Abs(state.speed) : 1f;
            return Time.time - playStart < state.length / speed;
        }

        private AnimationState GetState(string name)
        {
            AnimationState state = states.FirstOrDefault(s => s.name == name);
            if (state == null)
            {
                state = new AnimationState(defaultClip != null && defaultClip.name == name ? defaultClip : new AnimationClip { name = name });
                states.Add(state);
            }

            return state;
        }
    }

    /// <summary>An Animator: keeps the parameters set on it; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> parameters = new Dictionary<int, bool>();

        public static int StringToHash(string name) => name == null ? 0 : name.Aggregate(5381, (h, c) => unchecked(h * 33 + c));

        public void SetBool(string name, bool value) => parameters[StringToHash(name)] = value;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id) => parameters[id] = true;

        /// <summary>Advances the animator by deltaTime (nothing moves).</summary>
        public void Update(float deltaTime)
        {
        }
    }

    /// <summary>A curve through keys, evaluated with cubic Hermite interpolation, clamped at its ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        private readonly List<(float time, float value, float inTangent, float outTangent)> keys =
            new List<(float, float, float, float)>();

        /// <summary>A curve from (timeStart, valueStart) to (timeEnd, valueEnd) with flat tangents at both ends.</summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var curve = new AnimationCurve();
            curve.keys.Add((timeStart, valueStart, 0f, 0f));
            curve.keys.Add((timeEnd, valueEnd, 0f, 0f));
            return curve;
        }

        /// <summary>The curve's value at the time.</summary>
        public float Evaluate(float time)
        {
            if (keys.Count == 0)
            {
                return 0f;
            }

            if (time <= keys[0].time)
            {
                return keys[0].value;
            }

            for (int i = 0; i < keys.Count - 1; i++)
            {
                var a = keys[i];
                var b = keys[i + 1];
                if (time <= b.time)
                {
                    float dt = b.time - a.time;
                    if (dt <= 0f)
                    {
                        return b.value;
                    }

                    float t = (time - a.time) / dt;
                    float t2 = t * t, t3 = t2 * t;
                    return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                        + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
                }
            }

            return keys[keys.Count - 1].value;
        }
    }
}
