// Stand-in for the Unity engine: MonoBehaviour, the scripts' base with the life cycle messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The base of scripts. The engine calls their messages (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate,
    /// OnDisable, OnDestroy, OnApplicationPause/Focus/Quit) by name, public or not.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void OnAwake() => Messages.Call(this, "Awake");

        internal override void OnEnableChanged(bool enabled) => Messages.Call(this, enabled ? "OnEnable" : "OnDisable");

        internal override void OnDeactivated() => EngineLoop.StopCoroutines(this, null);

        internal void SendDestroy()
        {
            EngineLoop.StopCoroutines(this, null);
            if (awoken)
            {
                Messages.Call(this, "OnDestroy");
            }
        }

        #region Coroutines

        /// <summary>Starts the coroutine: it runs now until its first yield, then on from the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }

            if (isDestroyed || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }

            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        /// <summary>Starts the coroutine method of that name (with at most one argument).</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo method = Messages.Find(GetType(), methodName, value != null ? 1 : -1);
            if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }

            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
            if (isDestroyed || gameObject == null || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }

            return EngineLoop.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                EngineLoop.StopCoroutine(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.routine == routine);

        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.methodName == methodName);

        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, null);

        #endregion

        #region Invoke

        /// <summary>Calls the method of that name after time seconds.</summary>
        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);

        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);

        #endregion
    }
}
