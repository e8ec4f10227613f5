using System;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

/// <summary>
/// JSON serializer on Newtonsoft.Json. Each instance has its own <see cref="Settings"/>, so
/// converters added by one user do not affect the others.
/// </summary>
public class JSONSerializer : ISerializer
{
    /// <summary>
    /// Initializes a new instance of the <see cref="JSONSerializer"/> class with default settings.
    /// </summary>
    public JSONSerializer()
    {
        Settings = new JsonSerializerSettings();
    }

    /// <summary>
    /// Gets the settings of this serializer (converters, null handling...).
    /// </summary>
    public JsonSerializerSettings Settings { get; private set; }

    /// <summary>
    /// Serializes an object to JSON.
    /// </summary>
    public string Serialize(object value)
    {
        return JsonConvert.SerializeObject(value, Settings);
    }

    /// <summary>
    /// Deserializes an object of the type <typeparamref name="T"/> from JSON.
    /// </summary>
    public T Deserialize<T>(string text)
    {
        return JsonConvert.DeserializeObject<T>(text, Settings);
    }

    /// <summary>
    /// Deserializes an object of the given type from JSON.
    /// </summary>
    public object Deserialize(string text, Type type)
    {
        return JsonConvert.DeserializeObject(text, type, Settings);
    }
}
