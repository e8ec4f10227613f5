// Stand-in for the game server: reads and writes request and response bodies with the client's own JSON serializer.
namespace GameServer
{
    /// <summary>JSON for the bodies, written and read by the same serializer class the client's operations use.</summary>
    public static class ServerJson
    {
        private static readonly JSONSerializer Serializer = new JSONSerializer();

        public static string Serialize(object value)
        {
            return Serializer.Serialize(value);
        }

        public static T Deserialize<T>(string json)
        {
            return Serializer.Deserialize<T>(json);
        }
    }
}
