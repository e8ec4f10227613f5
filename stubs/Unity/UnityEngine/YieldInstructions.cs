// Stand-in for the Unity engine: coroutine handles and the yield instructions (waits, async operations).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The base of what a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it ends.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingOn;
        internal float resumeAt;
        internal int yieldedFrame;

        internal Coroutine()
        {
        }
    }

    /// <summary>Waits the given number of scaled seconds.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Waits until the end of the frame.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits until the next fixed update.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A yield instruction that waits while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits the given number of unscaled seconds.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
            waitUntil = Time.realtimeSinceStartup + time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting => Time.realtimeSinceStartup < waitUntil;
    }

    /// <summary>An operation that completes in a later frame (scene or resource loading).</summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public float progress => isDone ? 1f : 0.9f;

        /// <summary>Whether a loaded scene may be activated; the load waits while it is false.</summary>
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete() => isDone = true;
    }

    /// <summary>An asynchronous Resources.Load.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset => loaded;
    }
}
