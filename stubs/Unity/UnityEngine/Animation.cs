// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, Animator and AnimationCurve; clips keep their settings and play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>How an animation wraps at its end.</summary>
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    /// <summary>Which animations Play stops.</summary>
    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    /// <summary>An animation clip: its name and length (no curves).</summary>
    public class AnimationClip : Object
    {
        public float length { get; set; }

        public float frameRate { get; set; } = 30f;

        public WrapMode wrapMode { get; set; }

        public bool legacy { get; set; } = true;
    }

    /// <summary>The state of a clip in an Animation.</summary>
    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name)
        {
            this.clip = clip;
            this.name = name;
        }

        public AnimationClip clip { get; }

        public string name { get; set; }

        public bool enabled { get; set; }

        public float weight { get; set; }

        public float time { get; set; }

        public float normalizedTime { get; set; }

        public float speed { get; set; } = 1f;

        public float normalizedSpeed { get; set; } = 1f;

        public float length => clip != null ? clip.length : 0f;

        public WrapMode wrapMode { get; set; }

        public int layer { get; set; }
    }

    /// <summary>
    /// The legacy animation component. Play marks the clip as playing; nothing moves, and a clip that does not loop
    /// stops being played once its length of (scaled) time has passed.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();
        private AnimationState playing;
        private float playStart;

        public AnimationClip clip { get; set; }

        public bool playAutomatically { get; set; } = true;

        public WrapMode wrapMode { get; set; }

        public bool isPlaying => IsPlaying(playing);

        public int GetClipCount() => states.Count;

        public AnimationState this[string name] => GetState(name);

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            states.Add(new AnimationState(clip, newName));
        }

        public void RemoveClip(string clipName) => states.RemoveAll(s => s.name == clipName);

        public AnimationClip GetClip(string name) => GetState(name)?.clip;

        public bool Play() => Play(clip != null ? clip.name : states.FirstOrDefault()?.name);

        public bool Play(PlayMode mode) => Play();

        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);

        /// <summary>Marks the clip as playing from its start; false when there is no such clip.</summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState state = animation != null ? GetState(animation) : null;
            if (state == null)
            {
                return false;
            }

            Stop();
            state.enabled = true;
            state.weight = 1f;
            state.time = 0f;
            state.normalizedTime = 0f;
            playing = state;
            playStart = Time.time;
            return true;
        }

        public void CrossFade(string animation) => Play(animation);

        public void CrossFade(string animation, float fadeLength) => Play(animation);

        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);

        public AnimationState PlayQueued(string animation)
        {
            if (playing == null)
            {
                Play(animation);
            }

            return GetState(animation);
        }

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
            if (IsPlaying(name))
            {
                Stop();
            }
        }

        public void Rewind()
        {
            foreach (AnimationState state in states)
            {
                state.time = 0f;
                state.normalizedTime = 0f;
            }
        }

        /// <summary>Samples the current state (nothing moves).</summary>
        public void Sample()
        {
        }

        public IEnumerator GetEnumerator() => states.ToArray().GetEnumerator();

        private bool IsPlaying(AnimationState state)
        {
            if (state == null)
            {
                return false;
            }

            WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : wrapMode != WrapMode.Default ? wrapMode : state.clip?.wrapMode ?? WrapMode.Default;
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
            if (state == null && clip != null && clip.name == name)
            {
                state = new AnimationState(clip, name);
                states.Add(state);
            }

            return state;
        }
    }

    /// <summary>The runtime animator controller of an Animator.</summary>
    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>An Animator: keeps the parameters set on it; plays nothing.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public float speed { get; set; } = 1f;

        public bool applyRootMotion { get; set; }

        public static int StringToHash(string name) => name == null ? 0 : name.Aggregate(5381, (h, c) => unchecked(h * 33 + c));

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);

        public void SetBool(int id, bool value) => parameters[id] = value;

        public bool GetBool(string name) => GetBool(StringToHash(name));

        public bool GetBool(int id) => parameters.TryGetValue(id, out object v) && v is bool b && b;

        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        public void SetFloat(int id, float value) => parameters[id] = value;

        public float GetFloat(string name) => GetFloat(StringToHash(name));

        public float GetFloat(int id) => parameters.TryGetValue(id, out object v) && v is float f ? f : 0f;

        public void SetInteger(string name, int value) => SetInteger(StringToHash(name), value);

        public void SetInteger(int id, int value) => parameters[id] = value;

        public int GetInteger(string name) => GetInteger(StringToHash(name));

        public int GetInteger(int id) => parameters.TryGetValue(id, out object v) && v is int i ? i : 0;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));

        public void SetTrigger(int id) => parameters[id] = true;

        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));

        public void ResetTrigger(int id) => parameters.Remove(id);

        public void Play(string stateName)
        {
        }

        public void Play(string stateName, int layer)
        {
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }

        public void Rebind()
        {
        }

        /// <summary>Advances the animator by deltaTime (nothing moves).</summary>
        public void Update(float deltaTime)
        {
        }
    }

    /// <summary>A key of an AnimationCurve.</summary>
    [Serializable]
    public struct Keyframe
    {
        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
            inTangent = 0f;
            outTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public float time { get; set; }

        public float value { get; set; }

        public float inTangent { get; set; }

        public float outTangent { get; set; }
    }

    /// <summary>A curve of keys evaluated with cubic Hermite interpolation, clamped at its ends.</summary>
    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] keyFrames;

        public AnimationCurve(params Keyframe[] keys) => this.keys = keys;

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])keyFrames.Clone();
            set => keyFrames = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray();
        }

        public int length => keyFrames.Length;

        public Keyframe this[int index] => keyFrames[index];

        public WrapMode preWrapMode { get; set; }

        public WrapMode postWrapMode { get; set; }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public int AddKey(Keyframe key)
        {
            keys = keyFrames.Concat(new[] { key }).ToArray();
            return Array.FindIndex(keyFrames, k => k.time == key.time);
        }

        /// <summary>The curve's value at the time.</summary>
        public float Evaluate(float time)
        {
            if (keyFrames.Length == 0)
            {
                return 0f;
            }

            if (time <= keyFrames[0].time)
            {
                return keyFrames[0].value;
            }

            Keyframe last = keyFrames[keyFrames.Length - 1];
            if (time >= last.time)
            {
                return last.value;
            }

            for (int i = 0; i < keyFrames.Length - 1; i++)
            {
                Keyframe a = keyFrames[i], b = keyFrames[i + 1];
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

            return last.value;
        }
    }
}
