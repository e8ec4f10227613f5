// Stand-in for the Unity engine: how Object.Instantiate copies an object or a game object hierarchy (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies objects for Instantiate. A game object is copied with its children and components. Each component is made
    /// afresh and gets the fields that the engine serializes: for the game's scripts, the public or [SerializeField]
    /// ones that are not [NonSerialized] or readonly; for the stand-ins' own components (engine and plugins, which keep
    /// their state in plain fields), every field but events. References to objects inside the copied hierarchy point at
    /// their copies; arrays, lists, dictionaries and serializable classes are copied, not shared. The copy then gets
    /// Awake and OnEnable as any object that becomes active does.
    /// </summary>
    internal static class Instantiator
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Assembly StandIns = typeof(Object).Assembly;

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            if (!(original is GameObject || original is Component))
            {
                Object copy = original.ShallowCopy();
                CopyFields(original, copy, original.GetType(), typeof(Object), new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), null, map);
                }
            }

            clone.name = source.name + "(Clone)";
            Transform t = clone.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }

            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = source.transform.position;
                t.rotation = source.transform.rotation;
            }

            clone.RefreshActivation();
            return original is GameObject ? clone : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name)
            {
                layer = source.layer,
                tag = source.tag,
            };
            copy.SetActiveWithoutNotify(source.activeSelf);
            copy.transform.CopyLocalFrom(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;

            foreach (Component component in source.components)
            {
                if (component is Transform || component.isDestroyed)
                {
                    continue;
                }

                var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                if (componentCopy is Behaviour behaviourCopy)
                {
                    behaviourCopy.ResetState(((Behaviour)component).enabled);
                }

                copy.AddClonedComponent(componentCopy);
                map[component] = componentCopy;
            }

            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }

            return copy;
        }

        /// <summary>Copies the fields declared from type down to (not including) the engine's own base classes.</summary>
        private static void CopyFields(object source, object target, Type type, Type stopAt, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool standIn = t.Assembly == StandIns;
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    if (field.IsLiteral || typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }

#pragma warning disable SYSLIB0050 // [NonSerialized] is what the engine reads too.
                    bool serialized = (field.IsPublic || field.GetCustomAttribute<SerializeField>() != null)
                        && !field.IsInitOnly && (field.Attributes & FieldAttributes.NotSerialized) == 0 && IsSerializable(field.FieldType);
#pragma warning restore SYSLIB0050
                    if (standIn || serialized)
                    {
                        // Unity's serializer writes a plain serializable class inline in each
                        // field. Two fields sharing one instance therefore get two separate copies
                        // there, and a null field comes back as a new instance. Here CopyValue
                        // keeps the sharing through map and leaves null as null.
                        field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
                    }
                }
            }
        }

        private static bool IsSerializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }

            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }

            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }

            return IsCopyableClass(type) && !type.IsGenericType;
        }

        private static bool IsCopyableClass(Type type) =>
            type.IsClass && !typeof(Delegate).IsAssignableFrom(type) && !typeof(Object).IsAssignableFrom(type)
            && (type.GetCustomAttribute<SerializableAttribute>() != null && type.Assembly != typeof(object).Assembly || type.Assembly == StandIns);

        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            if (value != null && !(value is string) && !value.GetType().IsValueType && map.TryGetValue(value, out object done))
            {
                return done;
            }

            object result = CopyValueOnce(value, map, depth);
            if (value != null && !ReferenceEquals(result, value) && !(value is Object))
            {
                map[value] = result;
            }

            return result;
        }

        private static object CopyValueOnce(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return o;
                case string _:
                    return value;
                case Array array:
                    {
                        var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++)
                        {
                            copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                        }

                        return copy;
                    }
            }

            Type type = value.GetType();
            if (type.IsGenericType && (type.GetGenericTypeDefinition() == typeof(List<>) || type.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                if (value is IDictionary dictionary)
                {
                    var copy = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        copy[entry.Key] = CopyValue(entry.Value, map, depth + 1);
                    }

                    return copy;
                }

                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }

                return list;
            }

            if (type.IsValueType || depth > 8 || !IsCopyableClass(type))
            {
                return value;
            }

            // The clone keeps the object's runtime type and every field, serialized or not. Unity
            // instead rebuilds a nested object as the field's declared type from its serialized
            // fields only.
            object clone = MemberwiseCloneMethod.Invoke(value, null);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    if (!field.IsLiteral && !field.FieldType.IsValueType && field.FieldType != typeof(string))
                    {
                        field.SetValue(clone, CopyValue(field.GetValue(value), map, depth + 1));
                    }
                }
            }

            return clone;
        }
    }
}
