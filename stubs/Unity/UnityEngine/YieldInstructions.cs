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

    /// <summary>Waits until the predicate is true.</summary>
    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => !predicate();
    }

    /// <summary>Waits while the predicate is true.</summary>
    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;

        public override bool keepWaiting => predicate();
    }

    /// <summary>An operation that completes in a later frame (scene or resource loading).</summary>
    public class AsyncOperation : YieldInstruction
    {
        private bool done;
        private Action<AsyncOperation> completedHandlers;

        public bool isDone => done;

        public float progress => done ? 1f : 0.9f;

        public int priority { get; set; }

        /// <summary>Whether a loaded scene may be activated; the load waits while it is false.</summary>
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>Raised when the operation completes (at once if it already has).</summary>
        public event Action<AsyncOperation> completed
        {
            add
            {
                if (done)
                {
                    value?.Invoke(this);
                }
                else
                {
                    completedHandlers += value;
                }
            }

            remove => completedHandlers -= value;
        }

        internal void Complete()
        {
            if (done)
            {
                return;
            }

            done = true;
            completedHandlers?.Invoke(this);
        }
    }

    /// <summary>An asynchronous Resources.Load.</summary>
    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        public Object asset => loaded;
    }
}
