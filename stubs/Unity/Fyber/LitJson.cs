// Stand-in for the LitJson copy bundled with the Fyber SDK (FyberPlugin.LitJson), reading JSON with System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;

namespace FyberPlugin.LitJson
{
    /// <summary>
    /// Parses JSON text.
    /// </summary>
    public static class JsonMapper
    {
        /// <summary>
        /// Parses the JSON text into a JsonData tree.
        /// </summary>
        public static JsonData ToObject(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return new JsonData(document.RootElement.Clone());
            }
        }
    }

    /// <summary>
    /// A JSON value: an object, array, string, number, boolean or null.
    /// </summary>
    public class JsonData
    {
        private readonly JsonElement element;

        internal JsonData(JsonElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// The number of members of an object or items of an array.
        /// </summary>
        public int Count
        {
            get
            {
                switch (this.element.ValueKind)
                {
                    case JsonValueKind.Array:
                        return this.element.GetArrayLength();
                    case JsonValueKind.Object:
                        return this.Keys.Count;
                    default:
                        throw new System.InvalidOperationException("Instance of JsonData is not a collection");
                }
            }
        }

        /// <summary>
        /// The member names of an object.
        /// </summary>
        public ICollection<string> Keys
        {
            get
            {
                List<string> keys = new List<string>();
                foreach (JsonProperty property in this.Object.EnumerateObject())
                {
                    keys.Add(property.Name);
                }

                return keys;
            }
        }

        /// <summary>
        /// The member of an object; a missing member throws KeyNotFoundException.
        /// </summary>
        public JsonData this[string propName]
        {
            get
            {
                JsonElement value;
                if (!this.Object.TryGetProperty(propName, out value))
                {
                    throw new KeyNotFoundException("The given key '" + propName + "' was not present in the JsonData.");
                }

                return new JsonData(value);
            }
        }

        /// <summary>
        /// The item of an array.
        /// </summary>
        public JsonData this[int index]
        {
            get
            {
                if (this.element.ValueKind != JsonValueKind.Array)
                {
                    throw new System.InvalidOperationException("Instance of JsonData is not a list");
                }

                return new JsonData(this.element[index]);
            }
        }

        private JsonElement Object
        {
            get
            {
                if (this.element.ValueKind != JsonValueKind.Object)
                {
                    throw new System.InvalidOperationException("Instance of JsonData is not a dictionary");
                }

                return this.element;
            }
        }

        /// <summary>
        /// A string's text, a number or boolean as text, "JsonData object"/"JsonData array" for collections.
        /// </summary>
        public override string ToString()
        {
            switch (this.element.ValueKind)
            {
                case JsonValueKind.String:
                    return this.element.GetString();
                case JsonValueKind.Number:
                    return this.element.GetRawText();
                case JsonValueKind.True:
                    return bool.TrueString;
                case JsonValueKind.False:
                    return bool.FalseString;
                case JsonValueKind.Object:
                    return "JsonData object";
                case JsonValueKind.Array:
                    return "JsonData array";
                default:
                    return "Uninitialized JsonData";
            }
        }
    }
}
