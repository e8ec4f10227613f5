// Stand-in for the Unity engine: the frame loop that drives the stand-in (not Unity API; the start and the tests call it).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames of the stand-in engine: each frame advances Time, runs FixedUpdate, Start, Update, coroutines,
    /// Invoke calls, LateUpdate, OnGUI (once a frame) and end-of-frame coroutines, then destroys what Destroy asked for and loads a scene
    /// that LoadScene asked for.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>The simulated length of a frame when none is given.</summary>
        public const float DefaultDeltaTime = 1f / 30f;

        private static readonly List<GameObject> gameObjects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        private static readonly List<Action> endOfFrameActions = new List<Action>();
        private static int inFrame;

        internal static IReadOnlyList<GameObject> GameObjects => gameObjects.ToArray();

        internal static bool InFrame => inFrame > 0;

        /// <summary>Runs one frame of the default length.</summary>
        public static void RunFrame() => RunFrame(DefaultDeltaTime);

        /// <summary>Runs one frame that advances the simulated time by deltaSeconds.</summary>
        public static void RunFrame(float deltaSeconds)
        {
            inFrame++;
            try
            {
                Time.Advance(deltaSeconds);
                WWW.PollAll();

                Dispatch("FixedUpdate");
                ResumeCoroutines(c => c.waitingOn is WaitForFixedUpdate);

                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (!behaviour.started && behaviour.enableSent && !behaviour.isDestroyed)
                    {
                        behaviour.started = true;
                        Messages.Call(behaviour, "Start");
                    }
                }

                Dispatch("Update");
                ResumeCoroutines(IsDueInUpdate);
                RunInvokes();
                Dispatch("LateUpdate");
                Dispatch("OnGUI");
                ResumeCoroutines(c => c.waitingOn is WaitForEndOfFrame);

                foreach (Action action in endOfFrameActions.ToArray())
                {
                    endOfFrameActions.Remove(action);
                    Guard(action);
                }

                RunDestroys();
                SceneManagement.SceneManager.ProcessPendingLoads();
            }
            finally
            {
                inFrame--;
            }
        }

        /// <summary>A tap on the screen, as a test's own call: the mouse button is held for one frame and released in the next.</summary>
        public static void Tap()
        {
            Input.mouseButtonHeld = true;
            RunFrame();
            Input.mouseButtonHeld = false;
            RunFrame();
        }

        /// <summary>A tap on the screen at the point, as a test's own call (a Swipe that does not move).</summary>
        public static void Tap(Vector2 at) => Swipe(at, at);

        /// <summary>
        /// A touch that moves, as a test's own call: the mouse button is held at the screen point from for one frame and
        /// released at the point to in the next (where the two are the same, a tap there).
        /// </summary>
        public static void Swipe(Vector2 from, Vector2 to)
        {
            Input.mousePoint = from;
            Input.mouseButtonHeld = true;
            RunFrame();
            Input.mousePoint = to;
            Input.mouseButtonHeld = false;
            RunFrame();
            Input.mousePoint = Vector3.zero;
        }

        /// <summary>A key press, as a test's own call: the key is down for one frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.keyDown = key;
            try
            {
                RunFrame();
            }
            finally
            {
                Input.keyDown = KeyCode.None;
            }
        }

        /// <summary>A click on an immediate-mode GUI button, as a test's own call: the button of that text is pressed in the next frame's OnGUI.</summary>
        public static void ClickGUIButton(string text)
        {
            GUI.clickedButton = text;
            try
            {
                RunFrame();
            }
            finally
            {
                GUI.clickedButton = null;
            }
        }

        /// <summary>Runs that many frames of the default length.</summary>
        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>
        /// Runs frames until the condition holds (true) or timeoutSeconds of simulated or real time pass (false).
        /// Frames are of the default length; while a web request is in flight, each frame first waits a few real
        /// milliseconds and lasts as long as the real time that passed, so that the game's own timeouts run at the
        /// pace of the network.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            var watch = Stopwatch.StartNew();
            float start = Time.unscaledTime;
            double lastFrame = 0;
            while (!condition())
            {
                if (Time.unscaledTime - start > timeoutSeconds || watch.Elapsed.TotalSeconds > timeoutSeconds)
                {
                    return condition();
                }

                float delta = DefaultDeltaTime;
                if (WWW.AnyPending)
                {
                    Thread.Sleep(5);
                    delta = (float)Math.Max(0.001, Math.Min(DefaultDeltaTime, watch.Elapsed.TotalSeconds - lastFrame));
                }

                lastFrame = watch.Elapsed.TotalSeconds;
                RunFrame(delta);
            }

            return true;
        }

        /// <summary>
        /// Sends the application's focus change to the active scripts as a device does: losing focus sends
        /// OnApplicationFocus(false) then OnApplicationPause(true); regaining it, OnApplicationPause(false) then
        /// OnApplicationFocus(true).
        /// </summary>
        public static void SetApplicationFocus(bool focused)
        {
            if (Application.isFocused == focused)
            {
                return;
            }

            Application.isFocused = focused;
            if (focused)
            {
                Broadcast("OnApplicationPause", false);
                Broadcast("OnApplicationFocus", true);
            }
            else
            {
                Broadcast("OnApplicationFocus", false);
                Broadcast("OnApplicationPause", true);
            }
        }

        /// <summary>Destroys every object and clears PlayerPrefs, the scene, time, coroutines and pending work.</summary>
        public static void Reset()
        {
            // OnDestroy handlers may make new objects (a singleton asked for once more): those go too.
            for (int pass = 0; pass < 5 && gameObjects.Count > 0; pass++)
            {
                foreach (GameObject go in gameObjects.ToArray())
                {
                    if (!go.isDestroyed && go.transform.parent == null)
                    {
                        try
                        {
                            go.DestroyHierarchy();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }

            foreach (GameObject go in gameObjects)
            {
                go.isDestroyed = true;
                go.components.ForEach(c => c.isDestroyed = true);
            }

            gameObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            endOfFrameActions.Clear();
            PlayerPrefs.DeleteAll();
            AndroidJavaObject.ClearCalls();
            Application.platform = RuntimePlatform.WindowsEditor;
            SceneManagement.SceneManager.ResetScenes();
            Resources.ClearCache();
            WWW.AbandonAll();
            Application.ResetApplication();
            Time.ResetClock();
        }

        /// <summary>Runs engine-raised callbacks as the engine does: what they throw is logged, and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        #region Objects

        internal static void Register(GameObject go) => gameObjects.Add(go);

        internal static void Unregister(GameObject go) => gameObjects.Remove(go);

        internal static void ScheduleDestroy(Object target, float delay) => destroys.Add((target, Time.time + Math.Max(0f, delay)));

        /// <summary>Runs the action at the end of the current frame (or of the next one when no frame is running).</summary>
        internal static void AtEndOfFrame(Action action) => endOfFrameActions.Add(action);

        private static void RunDestroys()
        {
            foreach (var entry in destroys.ToArray())
            {
                if (entry.time <= Time.time)
                {
                    destroys.Remove(entry);
                    Object.DestroyNow(entry.target);
                }
            }
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var result = new List<MonoBehaviour>();
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }

                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        result.Add(behaviour);
                    }
                }
            }

            return result;
        }

        private static void Dispatch(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.enableSent && !behaviour.isDestroyed && behaviour.isActiveAndEnabled && Messages.Has(behaviour, message))
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Messages.Call(behaviour, "Start");
                        if (!behaviour.isActiveAndEnabled)
                        {
                            continue;
                        }
                    }

                    Messages.Call(behaviour, message);
                }
            }
        }

        /// <summary>Sends OnApplicationPause, OnApplicationFocus or OnApplicationQuit to every active script.</summary>
        internal static void Broadcast(string message, object argument)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.isDestroyed)
                {
                    if (argument == null)
                    {
                        Messages.Call(behaviour, message);
                    }
                    else
                    {
                        Messages.Call(behaviour, message, argument);
                    }
                }
            }
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner == (object)owner && (match == null || match(coroutine)))
                {
                    StopCoroutine(coroutine);
                }
            }
        }

        /// <summary>Whether a coroutine's wait is over in this frame's Update phase (never in the frame it yielded in).</summary>
        private static bool IsDueInUpdate(Coroutine c)
        {
            if (c.yieldedFrame >= Time.frameCount)
            {
                return false;
            }

            switch (c.waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time >= c.resumeAt;
                case WaitForEndOfFrame _:
                case WaitForFixedUpdate _:
                    return false;
                case Coroutine other:
                    return other.done;
                case AsyncOperation operation:
                    return operation.isDone;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                default:
                    return true;
            }
        }

        private static void ResumeCoroutines(Func<Coroutine, bool> isDue)
        {
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.done)
                {
                    continue;
                }

                if (Object.IsNull(coroutine.owner) || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    StopCoroutine(coroutine);
                    continue;
                }

                bool due;
                try
                {
                    due = isDue(coroutine);
                }
                catch (Exception e)
                {
                    Debug.LogException(e, coroutine.owner);
                    StopCoroutine(coroutine);
                    continue;
                }

                if (due)
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>Runs the coroutine until it yields something to wait for, or ends.</summary>
        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done)
            {
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, coroutine.owner);
                    StopCoroutine(coroutine);
                    return;
                }

                if (coroutine.done)
                {
                    return;
                }

                if (!more)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0)
                    {
                        StopCoroutine(coroutine);
                        return;
                    }

                    continue;
                }

                object current = top.Current;
                coroutine.waitingOn = current;
                coroutine.yieldedFrame = Time.frameCount;
                switch (current)
                {
                    case WaitForSeconds wait:
                        coroutine.resumeAt = Time.time + wait.seconds;
                        return;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }

                        return;
                    case CustomYieldInstruction custom:
                        if (!custom.keepWaiting)
                        {
                            continue;
                        }

                        return;
                    case IEnumerator nested:
                        coroutine.stack.Push(nested);
                        continue;
                    default:
                        return;
                }
            }
        }

        #endregion

        #region Invoke

        private sealed class InvokeEntry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.time + delay });

        internal static void CancelInvokes(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(i => i.Owner == (object)owner && (method == null || i.Method == method));

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry) || entry.Time > Time.time)
                {
                    continue;
                }

                invokes.Remove(entry);
                if (!Object.IsNull(entry.Owner) && !Messages.Send(entry.Owner, entry.Method, null))
                {
                    Debug.LogError($"Trying to Invoke method: {entry.Owner.GetType().Name}.{entry.Method} couldn't be called.");
                }
            }
        }

        #endregion
    }
}
