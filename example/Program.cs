using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.Unity.Common.Core;
using GameServer;
using Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// The start: does the engine's part and no more. It starts the game server's stand-in, points
    /// the client's web API connection at it, creates the start scene's objects as the engine does
    /// when it loads the scene, and runs frames until the game reaches its first location after
    /// the login (the military base, or for a new device the registration or the story) or the
    /// time limit passes. Every step of the game is the client's own code; the client's log is
    /// printed as it runs.
    /// </summary>
    public static class Program
    {
        private const string ConnectionName = "GameServerStandIn";
        private const float TimeLimitSeconds = 60f;

        public static int Main(string[] args)
        {
            using (var server = new GameServerHost())
            {
                server.Logged += Console.WriteLine;
                server.Start();
                Console.WriteLine("Game server stand-in on " + server.BaseUrl);

                PointClientAt(server.BaseUrl);
                LoadStartScene();

                var reached = EngineLoop.RunUntil(FirstLocationReached, TimeLimitSeconds);

                Console.WriteLine();
                Console.WriteLine(reached
                    ? "Reached the first location after the login: " + Describe()
                    : "The time limit of " + TimeLimitSeconds + " s passed; the game is at " + Describe());
                return reached ? 0 : 1;
            }
        }

        /// <summary>Points the client's web API connection at the stand-in, as a build's settings would.</summary>
        private static void PointClientAt(string baseUrl)
        {
            var connections = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections;
            connections.Connections[ConnectionName] = baseUrl;
            connections.ActiveConnectionName = ConnectionName;
        }

        /// <summary>
        /// Makes the start scene active and creates its objects in the order the engine wakes them:
        /// the loading screen that the start screen shows, the story manager that a new device's
        /// story runs on, RunBehaviour (which builds the game and enters the unauthorized
        /// location), then the start screen's controller, which the first frame starts.
        /// </summary>
        private static void LoadStartScene()
        {
            SceneManager.LoadScene(Scene.Start.ToString());
            EngineLoop.RunFrame();

            SceneObjects.Create<LoadingScreen>();
            SceneObjects.Create<StoryManager>();
            SceneObjects.Create<RunBehaviour>();
            SceneObjects.Create<StartScreenController>();
        }

        private static bool FirstLocationReached()
        {
            var game = GameContext.Game;
            if (game == null)
            {
                return false;
            }

            var activeScene = SceneManager.GetActiveScene().name;
            if (game.CurrentLocation is MilitaryBaseLocation)
            {
                return activeScene == Scene.MilitaryBase.ToString();
            }

            return AfterLoginScenesOfNewDevice.Contains(activeScene);
        }

        /// <summary>The scenes a new device goes to after the login finds no player: registration, or the story's opening.</summary>
        private static readonly HashSet<string> AfterLoginScenesOfNewDevice = new HashSet<string>
        {
            Scene.Registration.ToString(),
            Scene.CutsceneOpening.ToString(),
        };

        private static string Describe()
        {
            var game = GameContext.Game;
            var location = game == null || game.CurrentLocation == null ? "none" : game.CurrentLocation.GetType().Name;
            return "location " + location + ", scene " + SceneManager.GetActiveScene().name;
        }
    }
}
