/*
 * Reads a JSON object into a Dictionary<string, object> and keeps every property. Integer values
 * are stored as int, and other values are read by the serializer. Writing is turned off, so the
 * serializer writes such dictionaries itself.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class SkillParametersConverter : JsonConverter
{
    public override bool CanConvert(System.Type objectType)
    {
        return objectType == typeof(Dictionary<string, object>);
    }

    public override bool CanWrite
    {
        get { return false; }
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        var parameters = new Dictionary<string, object>();
        reader.Read();
        while (reader.TokenType == JsonToken.PropertyName)
        {
            // Property names are strings, so every key is kept, unlike the LogKey converter, which
            // drops unknown names.
            var key = reader.Value as string;

            reader.Read();
            object value;
            // Json.NET gives integers as 64-bit values, so this stores 5 as an int instead of a
            // long. A number beyond the int range throws OverflowException.
            if (reader.TokenType == JsonToken.Integer)
                value = Convert.ToInt32(reader.Value);
            else
                value = serializer.Deserialize(reader);

            // Add throws ArgumentException if the same property name appears twice in one object.
            parameters.Add(key, value);

            reader.Read();
        }
        return parameters;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }
}
