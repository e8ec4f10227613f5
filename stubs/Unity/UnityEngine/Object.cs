// Stand-in for the Unity engine: Object, the base of every engine object (names, destroy, find, instantiate).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The base of every engine object. A destroyed object compares equal to null and converts to false.
    /// </summary>
    public class Object
    {
        private static int lastInstanceId;
        private int instanceId = Interlocked.Increment(ref lastInstanceId);
        private string objectName = string.Empty;

        internal bool isDestroyed;

        /// <summary>The object's name (a component's name is its game object's).</summary>
        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => objectName;

        internal virtual void SetObjectName(string value) => objectName = value ?? string.Empty;

        public int GetInstanceID() => instanceId;

        public override int GetHashCode() => instanceId;

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }

            return this == (Object)other;
        }

        public override string ToString() => isDestroyed ? "null" : $"{name} ({GetType().FullName})";

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }

            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.isDestroyed;

        #region Destroy

        /// <summary>Destroys the object at the end of the current frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }

            EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) => Destroy(obj, 0f);

        /// <summary>Destroys the object now.</summary>
        public static void DestroyImmediate(Object obj) => DestroyNow(obj);

        /// <summary>
        /// The allowDestroyingAssets flag is ignored here and an asset is destroyed like any other
        /// object, unlike Unity, which refuses to destroy an asset through DestroyImmediate unless
        /// the flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyNow(obj);

        /// <summary>Keeps the object's root game object when a scene is loaded.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go))
            {
                return;
            }

            go.transform.root.gameObject.sceneHandle = SceneManagement.SceneManager.DontDestroyOnLoadHandle;
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }

            switch (obj)
            {
                case GameObject go:
                    go.DestroyHierarchy();
                    break;
                case Transform transform:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    break;
                case Component component:
                    component.gameObject.DestroyComponent(component);
                    break;
                default:
                    obj.isDestroyed = true;
                    break;
            }
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>Every live object of the type on active game objects of the loaded scenes.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var result = new List<Object>();
            foreach (GameObject go in EngineLoop.GameObjects)
            {
                if (go.isDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }

                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }

                foreach (Component component in go.components)
                {
                    if (!component.isDestroyed && type.IsInstanceOfType(component))
                    {
                        result.Add(component);
                    }
                }
            }

            return result.ToArray();
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object original) => Instantiator.Clone(original, null, false, null, null);

        public static Object Instantiate(Object original, Transform parent) => Instantiator.Clone(original, parent, false, null, null);

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Instantiator.Clone(original, parent, instantiateInWorldSpace, null, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Instantiator.Clone(original, null, true, position, rotation);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Instantiator.Clone(original, parent, true, position, rotation);

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiator.Clone(original, null, false, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiator.Clone(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiator.Clone(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiator.Clone(original, null, true, position, rotation);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiator.Clone(original, parent, true, position, rotation);

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.ResetIdentity();
            return copy;
        }

        private void ResetIdentity()
        {
            instanceId = Interlocked.Increment(ref lastInstanceId);
            isDestroyed = false;
        }

        #endregion
    }
}
