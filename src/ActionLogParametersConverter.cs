/*
 * Reads a JSON object into a Dictionary<LogKey, object> and keeps only the properties whose names
 * are defined LogKey members. CanWrite is false, so the serializer writes these dictionaries
 * itself and WriteJson is never reached.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Simulation;
using Newtonsoft.Json;

class ActionLogParametersConverter : JsonConverter
{
    public override bool CanConvert(System.Type objectType)
    {
        return objectType == typeof(Dictionary<LogKey, object>);
    }

    public override bool CanWrite
    {
        get { return false; }
    }

    public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
    {
        var parameters = new Dictionary<LogKey, object>();
        // The reader starts on the object's opening token, so this moves it to the first property
        // name, or to the closing token if the object is empty, in which case an empty dictionary
        // is returned.
        reader.Read();
        while (reader.TokenType == JsonToken.PropertyName)
        {
            // Names must match a LogKey member name exactly. An unknown name only advances to its
            // value, which the Read at the end of the loop then steps past.
            if (Enum.IsDefined(typeof(LogKey), reader.Value))
            {
                var key = (LogKey)Enum.Parse(typeof(LogKey), (string)reader.Value);

                reader.Read();
                object value;
                if (reader.TokenType == JsonToken.Integer)
                {
                    // Json.NET reports integers as 64-bit, so a 5 arrives as a long and is stored
                    // here as an int. A number outside the int range throws OverflowException.
                    value = Convert.ToInt32(reader.Value);
                }
                else
                {
                    value = serializer.Deserialize(reader);
                }
                parameters.Add(key, value);
            }
            else
            {
                reader.Read();
            }

            // Moves from the last token of the value to the next property name, or to the closing
            // token, which ends the loop where the caller expects the reader to be.
            reader.Read();
        }

        return parameters;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }
}
