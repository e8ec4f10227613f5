namespace Dranera.Unity.Common.Networking.Rest
{
    using System;

    /// <summary>
    /// Converts request and response bodies to and from objects.
    /// </summary>
    public interface ISerializer
    {
        /// <summary>
        /// Serializes an object to text.
        /// </summary>
        string Serialize(object value);

        /// <summary>
        /// Deserializes an object of the type <typeparamref name="T"/> from text.
        /// </summary>
        T Deserialize<T>(string text);

        /// <summary>
        /// Deserializes an object of the given type from text.
        /// </summary>
        object Deserialize(string text, Type type);
    }
}
