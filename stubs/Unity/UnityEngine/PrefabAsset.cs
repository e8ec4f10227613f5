// Stand-in for the Unity engine: a prefab asset read from a .prefab file of JSON under Resources (not Unity's format).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads a prefab: JSON of an object, <c>{ "components": [...], "children": [...] }</c>, each child an object of the
    /// same form with a "name". A component is <c>{ "m_Script": "class name", "field": value, ... }</c>; its members set
    /// the serialized fields of that name (of an engine stand-in's component, its fields or properties). A reference to a
    /// GameObject or a component is the path of an object of the prefab from its root ("" the root itself,
    /// "Child/Grandchild"): that object, or its component of the field's type; a reference to another asset (a material,
    /// a mesh) is its path under Resources, and an array of references an array of such strings. The prefab is an
    /// asset: its scripts wake when it is instantiated.
    /// </summary>
    internal static class PrefabAsset
    {
        public static GameObject Read(string file)
        {
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file)))
            {
                var root = new GameObject(Path.GetFileNameWithoutExtension(file), false) { isAsset = true };
                MakeChildren(root, document.RootElement);
                SetComponents(root, root, document.RootElement);
                return root;
            }
        }

        private static void MakeChildren(GameObject gameObject, JsonElement element)
        {
            if (element.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    var childObject = new GameObject(child.GetProperty("name").GetString(), false);
                    childObject.transform.SetParent(gameObject.transform, false);
                    MakeChildren(childObject, child);
                }
            }

            if (element.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement component in components.EnumerateArray())
                {
                    Type type = FindType(component.GetProperty("m_Script").GetString());
                    if (gameObject.GetComponent(type) == null)
                    {
                        gameObject.AddComponent(type);
                    }
                }
            }
        }

        /// <summary>Sets the components' fields once every object of the prefab is made, so that any may be referred to.</summary>
        private static void SetComponents(GameObject root, GameObject gameObject, JsonElement element)
        {
            if (element.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement values in components.EnumerateArray())
                {
                    Component component = gameObject.GetComponent(FindType(values.GetProperty("m_Script").GetString()));
                    foreach (JsonProperty property in values.EnumerateObject().Where(p => p.Name != "m_Script"))
                    {
                        FieldInfo field = ScriptableAsset.FindField(component.GetType(), property.Name);
                        PropertyInfo settable = field == null ? FindProperty(component.GetType(), property.Name) : null;
                        if (field == null && settable == null)
                        {
                            throw new InvalidDataException($"{component.GetType()} has no serialized field {property.Name}.");
                        }

                        if (field != null)
                        {
                            field.SetValue(component, Read(root, property.Value, field.FieldType));
                        }
                        else
                        {
                            settable.SetValue(component, Read(root, property.Value, settable.PropertyType));
                        }
                    }
                }
            }

            if (element.TryGetProperty("children", out JsonElement children))
            {
                int index = 0;
                foreach (JsonElement child in children.EnumerateArray())
                {
                    SetComponents(root, gameObject.transform.children[index++].gameObject, child);
                }
            }
        }

        private static Type FindType(string className) =>
            ScriptableAsset.FindType(className) ?? throw new InvalidDataException($"The prefab's component {className} names no class.");

        private static object Read(GameObject root, JsonElement value, Type type)
        {
            if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()))
            {
                JsonElement[] items = value.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Read(root, items[i], type.GetElementType()), i);
                }

                return array;
            }

            if (!typeof(Object).IsAssignableFrom(type))
            {
                return JsonSerializer.Deserialize(value.GetRawText(), type, ScriptableAsset.Options);
            }

            return type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)
                ? Find(root, value.GetString(), type)
                : Resources.Load(value.GetString(), type);
        }

        private static Object Find(GameObject root, string path, Type type)
        {
            Transform found = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path)
                ?? throw new InvalidDataException($"The prefab {root.name} has no object {path}.");
            if (type == typeof(GameObject))
            {
                return found.gameObject;
            }

            return found.GetComponent(type) ?? throw new InvalidDataException($"The prefab's object {path} has no {type}.");
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            PropertyInfo property = type.GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            return property != null && property.CanWrite && property.DeclaringType.Assembly == typeof(Object).Assembly ? property : null;
        }
    }
}
