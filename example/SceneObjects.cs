using System;
using System.Reflection;
using UnityEngine;

namespace Start
{
    /// <summary>
    /// Makes a scene's object as the engine does when it loads the scene's data: the object is made
    /// inactive, its behaviour gets its serialized fields, and only then it becomes active, so
    /// Awake already sees them. The scenes' data is not in the source, so each serialized reference
    /// to a component is a blank child object that carries that component (a label, a camera),
    /// whose own references are filled the same way one level down.
    /// </summary>
    internal static class SceneObjects
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Makes the object; <paramref name="depth"/> says how many levels below the behaviour's own references get theirs.</summary>
        public static T Create<T>(int depth = 1)
            where T : MonoBehaviour
        {
            var gameObject = new GameObject(typeof(T).Name);
            gameObject.SetActive(false);
            var behaviour = gameObject.AddComponent<T>();
            FillSerializedReferences(behaviour, depth);
            gameObject.SetActive(true);
            return behaviour;
        }

        /// <summary>Gives the behaviour's blank serialized references theirs, <paramref name="depth"/> levels down.</summary>
        public static void FillSerializedReferences(MonoBehaviour behaviour, int depth)
        {
            for (var type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(FieldFlags))
                {
                    if (!IsSerialized(field) || field.GetValue(behaviour) != null)
                    {
                        continue;
                    }

                    // As the engine's deserialization does, serialized arrays, lists and strings are
                    // never null: without data they are empty.
                    if (field.FieldType.IsArray)
                    {
                        field.SetValue(behaviour, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                        continue;
                    }

                    if (field.FieldType == typeof(string) || (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(System.Collections.Generic.List<>)))
                    {
                        field.SetValue(behaviour, field.FieldType == typeof(string) ? string.Empty : Activator.CreateInstance(field.FieldType));
                        continue;
                    }

                    if (!typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract)
                    {
                        continue;
                    }

                    var child = new GameObject(field.Name);
                    child.transform.SetParent(behaviour.transform);
                    var component = child.AddComponent(field.FieldType);
                    if (component is MonoBehaviour childBehaviour && depth > 0 && IsGameScript(childBehaviour))
                    {
                        FillSerializedReferences(childBehaviour, depth - 1);
                    }

                    field.SetValue(behaviour, component);
                }
            }
        }

        /// <summary>The game's own scripts get their references; the stand-ins' components keep their plain defaults.</summary>
        private static bool IsGameScript(MonoBehaviour behaviour)
        {
            return behaviour.GetType().Assembly == typeof(LoadingScreen).Assembly;
        }

        private static bool IsSerialized(FieldInfo field)
        {
            return (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
                && !field.IsInitOnly
                && field.GetCustomAttribute<NonSerializedAttribute>() == null;
        }
    }
}
