// Stand-in for the game server: the game configuration, read from the same JSON file the client ships in its Resources.
using System;
using System.IO;
using Dranera.PocketTroopers.Common.Configuration;

namespace GameServer
{
    /// <summary>
    /// The game configuration the server answers with and makes new accounts from: the client's embedded
    /// Resources/Configuration/GameConfiguration.json, read into the client's own ClientConfig class.
    /// </summary>
    public sealed class GameConfiguration
    {
        public const string RelativePath = "Resources/Configuration/GameConfiguration.json";

        public GameConfiguration(ClientConfig config)
        {
            Config = config ?? throw new ArgumentNullException(nameof(config));
        }

        public ClientConfig Config { get; }

        public string Version => Config.Version;

        /// <summary>Reads the configuration from the client's output folder (where Client.csproj copies its Resources).</summary>
        public static GameConfiguration Load()
        {
            var path = Path.Combine(AppContext.BaseDirectory, RelativePath);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The client's game configuration is not in the output folder.", path);
            }

            return new GameConfiguration(ServerJson.Deserialize<ClientConfig>(File.ReadAllText(path)));
        }
    }
}
