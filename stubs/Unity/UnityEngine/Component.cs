// Stand-in for the Unity engine: Component and Behaviour, the parts attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part of a game object.</summary>
    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject => owner;

        public Transform transform => owner?.transform;

        public string tag
        {
            get => owner.tag;
            set => owner.tag = value;
        }

        internal virtual void Attach(GameObject gameObject) => owner = gameObject;

        internal override string GetObjectName() => owner != null ? owner.name : base.GetObjectName();

        internal override void SetObjectName(string value)
        {
            if (owner != null)
            {
                owner.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public T GetComponent<T>() => owner.GetComponent<T>();

        public Component GetComponent(Type type) => owner.GetComponent(type);

        public Component GetComponent(string type) => owner.GetComponent(type);

        public T[] GetComponents<T>() => owner.GetComponents<T>();

        public Component[] GetComponents(Type type) => owner.GetComponents(type);

        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => owner.GetComponentInChildren<T>(includeInactive);

        public Component GetComponentInChildren(Type t) => owner.GetComponentInChildren(t);

        public Component GetComponentInChildren(Type t, bool includeInactive) => owner.GetComponentInChildren(t, includeInactive);

        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();

        public T[] GetComponentsInChildren<T>(bool includeInactive) => owner.GetComponentsInChildren<T>(includeInactive);

        public Component[] GetComponentsInChildren(Type t) => owner.GetComponentsInChildren(t);

        public Component[] GetComponentsInChildren(Type t, bool includeInactive) => owner.GetComponentsInChildren(t, includeInactive);

        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        public Component GetComponentInParent(Type t) => owner.GetComponentInParent(t);

        /// <summary>
        /// Both overloads here need the options. Unity also offers SendMessage with only a method
        /// name, or a name and a value.
        /// </summary>
        public void SendMessage(string methodName, SendMessageOptions options) => owner.SendMessage(methodName, options);

        public void SendMessage(string methodName, object value, SendMessageOptions options) => owner.SendMessage(methodName, value, options);
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        internal bool awoken;
        internal bool enableSent;

        /// <summary>Whether the behaviour is enabled; changing it on an active object sends OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value)
                {
                    return;
                }

                enabledValue = value;
                if (!isDestroyed && gameObject != null)
                {
                    RefreshState();
                }
            }
        }

        public bool isActiveAndEnabled => !isDestroyed && enabledValue && gameObject != null && gameObject.activeInHierarchy;

        /// <summary>Sends Awake, OnEnable or OnDisable as the object's active state and this behaviour's enabled flag now ask.</summary>
        internal void RefreshState()
        {
            if (isDestroyed || gameObject == null)
            {
                return;
            }

            bool active = gameObject.activeInHierarchy;
            if (active && !awoken)
            {
                awoken = true;
                OnAwake();
                if (isDestroyed)
                {
                    return;
                }
            }

            bool shouldBeEnabled = enabledValue && gameObject.activeInHierarchy;
            if (shouldBeEnabled && !enableSent)
            {
                enableSent = true;
                OnEnableChanged(true);
            }
            else if (!shouldBeEnabled && enableSent)
            {
                enableSent = false;
                OnEnableChanged(false);
            }

            if (!gameObject.activeInHierarchy)
            {
                OnDeactivated();
            }
        }

        internal void SendDisable()
        {
            if (enableSent)
            {
                enableSent = false;
                OnEnableChanged(false);
            }
        }

        internal virtual void OnAwake()
        {
        }

        internal virtual void OnEnableChanged(bool enabled)
        {
        }

        internal virtual void OnDeactivated()
        {
        }

        internal void ResetState(bool enabled)
        {
            enabledValue = enabled;
            awoken = false;
            enableSent = false;
        }
    }
}
