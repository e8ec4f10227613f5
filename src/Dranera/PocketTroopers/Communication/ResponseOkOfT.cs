using Newtonsoft.Json;

namespace Dranera.PocketTroopers.Communication
{
    /// <summary>
    /// A successful answer of the game server with content.
    /// </summary>
    /// <typeparam name="T">The type of the content.</typeparam>
    public class ResponseOk<T> : ResponseOk
    {
        /// <summary>
        /// The content of the answer. Items whose type is a subclass of the declared item type (the
        /// kinds of inbox notification) carry their type name, so that they are read back as that type.
        /// </summary>
        [JsonProperty(ItemTypeNameHandling = TypeNameHandling.Auto)]
        public T Content { get; set; }
    }
}
