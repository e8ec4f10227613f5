using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Core;
using GameServer;
using Start;
using Tutorial;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The opening story of a new device (the login finds no player, the story chapter plays the opening
/// cutscene and then the first offline story battle) and the tutorial of a registered player.
/// </summary>
public class StoryTests
{
    private const float TimeLimitSeconds = 120f;

    [Fact]
    public void NewDevicePlaysTheOpeningCutsceneThenTheOfflineStoryBattle()
    {
        using (var server = new GameServerHost())
        {
            server.Start();
            var connections = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections;
            connections.Connections[connections.ActiveConnectionName] = server.BaseUrl;
            EngineLoop.Reset();

            SceneManager.LoadScene(Scene.Start.ToString());
            EngineLoop.RunFrame();
            SceneObjects.Create<LoadingScreen>();
            SceneObjects.Create<StoryManager>();
            SceneObjects.Create<RunBehaviour>();
            SceneObjects.Create<StartScreenController>();

            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == Scene.CutsceneOpening.ToString(), TimeLimitSeconds),
                "The scene is " + SceneManager.GetActiveScene().name);
            Assert.True(EngineLoop.RunUntil(() => GameContext.Game.CurrentLocation is BattleLocation
                    && SceneManager.GetActiveScene().name == Scene.MultiwaveDesert.ToString(), TimeLimitSeconds),
                "The game is at " + GameContext.Game.CurrentLocation + " in scene " + SceneManager.GetActiveScene().name);
            Assert.Empty(server.State.Accounts);
        }
    }

    [Fact]
    public void TutorialPartThatTheConfigurationSkipsIsRecordedOnTheServer()
    {
        using (var server = new GameServerHost())
        {
            server.Start();
            var connections = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections;
            connections.Connections[connections.ActiveConnectionName] = server.BaseUrl;
            EngineLoop.Reset();
            var account = NewAccount.Create(new RegisterRequestDTO { DeviceId = DeviceIdentity.GetDeviceId(), ArmyName = "Tutored Army" }, server.State.Configuration.Config);
            server.State.AddAccount(account);

            // The base intro is skipped for a player with any cash, as the configuration's skip condition says.
            var skipCondition = new TutorialActionCondition { Name = TutorialConditionName.PlayerState };
            skipCondition.Parameters[TutorialParameterName.CashNotLessThan] = "0";
            server.State.Configuration.Config.TutorialConfig.First(p => p.Name == "BaseIntro").SkipCondition = skipCondition;

            SceneManager.LoadScene(Scene.Start.ToString());
            EngineLoop.RunFrame();
            SceneObjects.Create<LoadingScreen>();
            SceneObjects.Create<StoryManager>();
            SceneObjects.Create<RunBehaviour>();
            SceneObjects.Create<TutorialManager>();
            SceneObjects.Create<StartScreenController>();

            Assert.True(EngineLoop.RunUntil(() => account.Player.TutorialProgress != null && account.Player.TutorialProgress.Contains("BaseIntro"), TimeLimitSeconds));
            Assert.DoesNotContain("BaseIntro", GameContext.Game.Player.GetTutorialPartsLeft());
            Assert.Contains("RecruitIntro", GameContext.Game.Player.GetTutorialPartsLeft());
        }
    }
}
