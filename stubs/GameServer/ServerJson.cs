// Stand-in for the game server: reads and writes request and response bodies as JSON.
using Newtonsoft.Json;

namespace GameServer
{
    /// <summary>JSON for the bodies, with the same library the client reads them with.</summary>
    public static class ServerJson
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Include,
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }
    }
}
