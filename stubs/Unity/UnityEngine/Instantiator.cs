// Stand-in for the Unity engine: how Object.Instantiate copies an object or a game object hierarchy (not Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies objects for Instantiate. A game object is copied with its children and components: a script is made
    /// afresh and gets the fields that the engine serializes (public or [SerializeField], not [NonSerialized]), with
    /// references to objects inside the copied hierarchy pointing at their copies; arrays, lists and [Serializable]
    /// classes are copied too. Engine components are copied member-wise. The copy then gets Awake and OnEnable as
    /// any object becoming active does.
    /// </summary>
    internal static class Instantiator
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            if (original is ScriptableObject || !(original is GameObject || original is Component))
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
            {
                if (pair.Key is MonoBehaviour)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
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
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name)
            {
                layer = source.layer,
                tag = source.tag,
                isStatic = source.isStatic,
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

                Component componentCopy;
                if (component is MonoBehaviour behaviour)
                {
                    componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                    ((Behaviour)componentCopy).ResetState(behaviour.enabled);
                }
                else
                {
                    componentCopy = (Component)component.ShallowCopy();
                    if (componentCopy is Behaviour copiedBehaviour)
                    {
                        copiedBehaviour.ResetState(((Behaviour)component).enabled);
                    }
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

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
#pragma warning disable SYSLIB0050 // [NonSerialized] is what the engine reads too.
                    if (field.IsInitOnly || field.IsLiteral || (field.Attributes & FieldAttributes.NotSerialized) != 0)
#pragma warning restore SYSLIB0050
                    {
                        continue;
                    }

                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }

                    if (!IsSerializable(field.FieldType))
                    {
                        continue;
                    }

                    field.SetValue(target, CopyValue(field.GetValue(source), map, 0));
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

            return type.IsClass && !typeof(Delegate).IsAssignableFrom(type) && type.GetCustomAttribute<SerializableAttribute>() != null
                && !type.IsGenericType;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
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

                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copy.Add(CopyValue(item, map, depth + 1));
                        }

                        return copy;
                    }
            }

            Type type = value.GetType();
            if (type.IsValueType || depth > 8 || !IsSerializable(type))
            {
                return value;
            }

            object clone = MemberwiseCloneMethod.Invoke(value, null);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    if (!field.IsInitOnly && !field.IsLiteral && !field.FieldType.IsValueType && field.FieldType != typeof(string))
                    {
                        field.SetValue(clone, CopyValue(field.GetValue(value), map, depth + 1));
                    }
                }
            }

            return clone;
        }
    }
}
