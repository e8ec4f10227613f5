/*
 * Builds the string-keyed parameter dictionary of a skill level from a JSON object, choosing each
 * value's type from its JSON token kind, so that callers can cast a nested object to
 * AllyParameterBonusConfig and a number to int.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// Reads the parameters of a skill level: a number becomes an int, an object an
    /// <see cref="AllyParameterBonusConfig"/>. Writing is left to the default serializer.
    /// </summary>
    public sealed class SkillLevelParametersConverter : JsonConverter
    {
        /// <summary>
        /// With CanWrite false, Json.NET writes the dictionary itself and never calls WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get { return false; }
        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(IDictionary<string, object>).IsAssignableFrom(objectType);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null leaves Parameters null rather than empty.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            var parameters = new Dictionary<string, object>();
            // JObject.Load needs the reader to be at an object; any other token makes it throw.
            JObject json = JObject.Load(reader);
            foreach (var property in json.Properties())
            {
                JToken value = property.Value;
                switch (value.Type)
                {
                    case JTokenType.Object:
                        // Passing the serializer keeps its settings and converters for the nested
                        // object.
                        parameters[property.Name] = value.ToObject<AllyParameterBonusConfig>(serializer);
                        break;
                    case JTokenType.Integer:
                    // Floats become ints too, so every numeric parameter comes out as an int.
                    case JTokenType.Float:
                        parameters[property.Name] = value.ToObject<int>();
                        break;
                    default:
                        // Strings, booleans and other tokens keep a plain object form.
                        parameters[property.Name] = value.ToObject<object>();
                        break;
                }
            }

            return parameters;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
