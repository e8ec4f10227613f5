// Stand-in for the Unity engine: GameObject, a named node of the scene that holds components.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Options of SendMessage.</summary>
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    /// <summary>A scene object: active state, layer, tag and components (its Transform first).</summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal int sceneHandle;
        internal bool isAsset;
        private bool activeSelfValue = true;
        private Transform transformValue;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            tag = "Untagged";
            transformValue = new Transform();
            transformValue.Attach(this);
            components.Add(transformValue);
            sceneHandle = SceneManagement.SceneManager.ActiveHandle;
            if (register)
            {
                EngineLoop.Register(this);
            }
        }

        public Transform transform => transformValue;

        public GameObject gameObject => this;

        public int layer { get; set; }

        /// <summary>
        /// Any string is stored as the tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; }

        public bool activeSelf => activeSelfValue;

        /// <summary>Whether this object and all its parents are active (an asset is never active in the hierarchy).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed)
                {
                    return false;
                }

                for (Transform t = transformValue; t != null; t = t.parentTransform)
                {
                    GameObject go = t.gameObject;
                    if (!go.activeSelfValue || go.isAsset)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>The scene the object's root belongs to.</summary>
        public SceneManagement.Scene scene => SceneManagement.SceneManager.GetSceneByHandle(transform.root.gameObject.sceneHandle);

        /// <summary>Activates or deactivates the object; its behaviours get Awake, OnEnable or OnDisable as they become (in)active.</summary>
        public void SetActive(bool value)
        {
            // Calling this on a destroyed object silently does nothing in this stub, unlike Unity,
            // which throws a MissingReferenceException when a destroyed GameObject is accessed.
            if (activeSelfValue == value || isDestroyed)
            {
                return;
            }

            activeSelfValue = value;
            RefreshActivation();
        }

        internal void SetActiveWithoutNotify(bool value) => activeSelfValue = value;

        /// <summary>Sends the life-cycle messages that the active state of this object and its children calls for.</summary>
        internal void RefreshActivation()
        {
            if (isDestroyed)
            {
                return;
            }

            foreach (Component component in components.ToArray())
            {
                if (component is Behaviour behaviour && !behaviour.isDestroyed)
                {
                    behaviour.RefreshState();
                }
            }

            foreach (Transform child in transformValue.children.ToArray())
            {
                child.gameObject.RefreshActivation();
            }
        }

        #region Components

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component of the type (and the components it requires); Awake and OnEnable run now when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (isDestroyed)
            {
                throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            }

            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (require.m_Type0 != null && GetComponent(require.m_Type0) == null && !require.m_Type0.IsAbstract)
                {
                    AddComponent(require.m_Type0);
                }
            }

            Component component = CreateComponent(componentType);
            if (component is Behaviour behaviour)
            {
                behaviour.RefreshState();
            }

            return component;
        }

        internal Component CreateComponent(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transformValue;
            }

            var component = (Component)Activator.CreateInstance(componentType, true);
            component.Attach(this);
            components.Add(component);
            return component;
        }

        internal void AddClonedComponent(Component component)
        {
            component.Attach(this);
            components.Add(component);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component component in components)
            {
                if (!component.isDestroyed && type.IsInstanceOfType(component))
                {
                    return component;
                }
            }

            return null;
        }

        public Component GetComponent(string type)
        {
            foreach (Component component in components)
            {
                if (!component.isDestroyed && (component.GetType().Name == type || component.GetType().FullName == type))
                {
                    return component;
                }
            }

            return null;
        }

        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();

        public Component[] GetComponents(Type type) =>
            components.Where(c => !c.isDestroyed && type.IsInstanceOfType(c)).ToArray();

        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);

        /// <summary>The first component of the type on this object or its children, depth first (inactive objects skipped unless asked).</summary>
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
            {
                Component own = GetComponent(type);
                if (own != null)
                {
                    return own;
                }
            }

            foreach (Transform child in transformValue.children)
            {
                Component found = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) =>
            GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();

        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }

            result.AddRange(GetComponents(type));
            foreach (Transform child in transformValue.children)
            {
                child.gameObject.CollectInChildren(type, includeInactive, result);
            }
        }

        public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));

        public Component GetComponentInParent(Type type) => GetComponentInParent(type, false);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transformValue; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    Component found = t.gameObject.GetComponent(type);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }

        #endregion

        #region Messages

        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

        /// <summary>Calls the method of that name on every MonoBehaviour of this object (none when it is inactive).</summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }

            bool received = false;
            foreach (Component component in components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.isDestroyed)
                {
                    received |= Messages.Send(behaviour, methodName, value);
                }
            }

            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        #endregion

        #region Find

        /// <summary>The first active object of that name; a name with '/' is a path of child names.</summary>
        public static GameObject Find(string name)
        {
            if (name == null)
            {
                return null;
            }

            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }

            bool rootOnly = name.StartsWith("/", StringComparison.Ordinal);
            foreach (GameObject go in EngineLoop.GameObjects)
            {
                if (go.isDestroyed || go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.transform.parent != null))
                {
                    continue;
                }

                Transform found = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }

            return null;
        }

        #endregion

        #region Destroy

        internal void DestroyHierarchy()
        {
            if (isDestroyed)
            {
                return;
            }

            List<GameObject> all = new List<GameObject>();
            CollectHierarchy(all);
            foreach (GameObject go in all)
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is Behaviour behaviour)
                    {
                        behaviour.SendDisable();
                    }
                }
            }

            foreach (GameObject go in all)
            {
                foreach (Component component in go.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour)
                    {
                        behaviour.SendDestroy();
                    }
                }
            }

            transformValue.DetachFromParent();
            foreach (GameObject go in all)
            {
                foreach (Component component in go.components)
                {
                    component.isDestroyed = true;
                }

                go.isDestroyed = true;
                EngineLoop.Unregister(go);
            }
        }

        internal void CollectHierarchy(List<GameObject> all)
        {
            all.Add(this);
            foreach (Transform child in transformValue.children)
            {
                child.gameObject.CollectHierarchy(all);
            }
        }

        internal void DestroyComponent(Component component)
        {
            if (component is Behaviour behaviour)
            {
                behaviour.SendDisable();
            }

            if (component is MonoBehaviour mono)
            {
                mono.SendDestroy();
            }

            component.isDestroyed = true;
            components.Remove(component);
        }

        #endregion
    }
}
