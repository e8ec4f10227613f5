using System;
using Dranera.PocketTroopers;
using Dranera.Unity.Common.Core;
using GameServer;
using Start;
using Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The start chain against the game server's stand-in: a device registers, then a new start logs it in
/// and the game enters the military base.
/// </summary>
public class StartTests
{
    private const float TimeLimitSeconds = 60f;

    [Fact]
    public void RegisteredDeviceLogsInAndEntersTheMilitaryBase()
    {
        using (var server = new GameServerHost())
        {
            server.Start();
            var connections = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections;
            connections.Connections["GameServerStandIn"] = server.BaseUrl;
            connections.ActiveConnectionName = "GameServerStandIn";
            EngineLoop.Reset();

            // The registration screen's path: the game is built, talks to the server, and registers
            // the device with an army name.
            StartScene(withStartScreen: false);
            var game = GameContext.Game;
            var communicationInitialized = false;
            game.CommunicationInitialized += () => communicationInitialized = true;
            game.InitializeCommunicationWithServer();
            Assert.True(EngineLoop.RunUntil(() => communicationInitialized, TimeLimitSeconds));

            var registered = false;
            game.AuthorizationController.RegistrationSucceeded += e => registered = true;
            game.AuthorizationController.RegisterWithDevice("Stand-in Army");
            Assert.True(EngineLoop.RunUntil(() => registered, TimeLimitSeconds));
            Assert.Single(server.State.Accounts);

            // A new start on the same device: its objects are gone, its player prefs stay.
            CloseApplication();
            StartScene(withStartScreen: true);
            Assert.NotSame(game, GameContext.Game);

            var reached = EngineLoop.RunUntil(
                () => GameContext.Game.CurrentLocation is MilitaryBaseLocation
                    && SceneManager.GetActiveScene().name == Scene.MilitaryBase.ToString(),
                TimeLimitSeconds);
            Assert.True(reached, "The game is at " + GameContext.Game.CurrentLocation + " in scene " + SceneManager.GetActiveScene().name);
            Assert.Equal("Stand-in Army", GameContext.Game.Player.Name.Value);
        }
    }

    /// <summary>Loads the start scene and creates its objects as the engine does (as example/ does).</summary>
    private static void StartScene(bool withStartScreen)
    {
        SceneManager.LoadScene(Scene.Start.ToString());
        EngineLoop.RunFrame();
        SceneObjects.Create<LoadingScreen>();
        SceneObjects.Create<StoryManager>();
        SceneObjects.Create<RunBehaviour>();
        if (withStartScreen)
        {
            SceneObjects.Create<StartScreenController>();
        }
    }

    private static void CloseApplication()
    {
        foreach (var gameObject in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            UnityEngine.Object.Destroy(gameObject);
        }

        EngineLoop.RunFrame();
    }
}
