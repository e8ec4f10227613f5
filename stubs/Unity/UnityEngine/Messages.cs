// Stand-in for the Unity engine: how the engine finds and calls a script's messages by name (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Finds a script's message methods (public or not, inherited too) and calls them, logging what they throw.</summary>
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, int), MethodInfo> Cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The instance method of that name with the given number of parameters (-1: none, or else one).</summary>
        public static MethodInfo Find(Type type, string name, int parameterCount)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue((type, name, parameterCount), out MethodInfo cached))
                {
                    return cached;
                }

                MethodInfo found = null;
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(Flags))
                    {
                        if (method.Name != name || method.IsGenericMethodDefinition)
                        {
                            continue;
                        }

                        int count = method.GetParameters().Length;
                        if (parameterCount < 0 ? count == 0 : count == parameterCount)
                        {
                            found = method;
                            break;
                        }
                    }
                }

                if (found == null && parameterCount < 0)
                {
                    found = Find(type, name, 1);
                }

                Cache[(type, name, parameterCount)] = found;
                return found;
            }
        }

        /// <summary>Whether the script's type declares the message.</summary>
        public static bool Has(MonoBehaviour behaviour, string name) => Find(behaviour.GetType(), name, 0) != null;

        /// <summary>Calls the parameterless message if declared; an IEnumerator result runs as a coroutine.</summary>
        public static void Call(MonoBehaviour behaviour, string name)
        {
            MethodInfo method = Find(behaviour.GetType(), name, 0);
            if (method != null)
            {
                Invoke(behaviour, method, null);
            }
        }

        /// <summary>Calls the one-argument message if declared.</summary>
        public static void Call(MonoBehaviour behaviour, string name, object argument)
        {
            MethodInfo method = Find(behaviour.GetType(), name, 1);
            if (method != null)
            {
                Invoke(behaviour, method, new[] { argument });
            }
        }

        /// <summary>Calls the method of that name with no argument or with the value; false when there is none.</summary>
        public static bool Send(MonoBehaviour behaviour, string name, object value)
        {
            MethodInfo method = value == null ? Find(behaviour.GetType(), name, -1) : Find(behaviour.GetType(), name, 1) ?? Find(behaviour.GetType(), name, 0);
            if (method == null)
            {
                return false;
            }

            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            Invoke(behaviour, method, args);
            return true;
        }

        private static void Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(behaviour, args);
                if (result is IEnumerator routine && !behaviour.isDestroyed && behaviour.gameObject.activeInHierarchy)
                {
                    EngineLoop.StartCoroutine(behaviour, routine, method.Name);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, behaviour);
            }
        }

        public static void Clear()
        {
            lock (Cache)
            {
                Cache.Clear();
            }
        }
    }
}
