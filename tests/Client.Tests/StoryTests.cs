/*
 * Runs the client's start scene against an in-process game server host and checks where the
 * opening story and the tutorial lead. StartServer starts the host and points the client's active
 * web API connection at it. RegisterDevice puts an account for this device straight into the
 * server state, so a later login finds a player. Tests then change the server's tutorial
 * configuration and only after that call StartScene. Each wait runs the engine loop through
 * EngineLoop.RunUntil for up to TimeLimitSeconds.
 */
using System.Linq;
using System.Reflection;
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
[Collection("Game")]
public class StoryTests
{
    /// <summary>
    /// Upper bound for each wait. When a condition is not met in time, RunUntil returns false and
    /// the assertion fails with its message.
    /// </summary>
    private const float TimeLimitSeconds = 120f;

    [Fact]
    public void NewDevicePlaysTheOpeningCutsceneThenTheOfflineStoryBattle()
    {
        // Disposing the host at the end of the using block stops it before the next test starts a
        // new one.
        using (var server = StartServer())
        {

            StartScene(withTutorial: false);

            // The opening cutscene is checked by scene name first, then the battle location and
            // its scene together, so both stages of the story are covered in order.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == Scene.CutsceneOpening.ToString(), TimeLimitSeconds),
                "The scene is " + SceneManager.GetActiveScene().name);
            Assert.True(EngineLoop.RunUntil(() => GameContext.Game.CurrentLocation is BattleLocation
                    && SceneManager.GetActiveScene().name == Scene.MultiwaveDesert.ToString(), TimeLimitSeconds),
                "The game is at " + GameContext.Game.CurrentLocation + " in scene " + SceneManager.GetActiveScene().name);
            // No device was registered and the server holds no account afterwards, so the story
            // battle ran without the server.
            Assert.Empty(server.State.Accounts);
        }
    }

    [Fact]
    public void TutorialPartThatTheConfigurationSkipsIsRecordedOnTheServer()
    {
        using (var server = StartServer())
        {
            // The account must exist before StartScene so the login finds a player instead of
            // starting the story.
            var account = RegisterDevice(server);

            // The base intro is skipped for a player with any cash, as the configuration's skip condition says.
            var skipCondition = new TutorialActionCondition { Name = TutorialConditionName.PlayerState };
            skipCondition.Parameters[TutorialParameterName.CashNotLessThan] = "0";
            server.State.Configuration.Config.TutorialConfig.First(p => p.Name == "BaseIntro").SkipCondition = skipCondition;

            StartScene(withTutorial: true);

            // Reads the account held by the server, which shows that the skipped part was recorded
            // there. The next two assertions check the client's own list of parts left.
            Assert.True(EngineLoop.RunUntil(() => account.Player.TutorialProgress != null && account.Player.TutorialProgress.Contains("BaseIntro"), TimeLimitSeconds));
            Assert.DoesNotContain("BaseIntro", GameContext.Game.Player.GetTutorialPartsLeft());
            Assert.Contains("RecruitIntro", GameContext.Game.Player.GetTutorialPartsLeft());
        }
    }

    [Fact]
    public void BaseTutorialShowsTheDogsMessagesAndTapsContinueItToTheEnd()
    {
        using (var server = StartServer())
        {
            var account = RegisterDevice(server);

            // The base intro starts as soon as the player is at the military base.
            var baseIntro = server.State.Configuration.Config.TutorialConfig.First(p => p.Name == "BaseIntro");
            // Replaces the configured start condition so the intro begins on arrival at the
            // military base.
            baseIntro.StartCondition = new TutorialActionCondition { Name = TutorialConditionName.DynamyticLocationIs };
            baseIntro.StartCondition.Parameters[TutorialParameterName.LocationName] = "MilitaryBase";
            foreach (var step in baseIntro.Steps)
            {
                // Every step waits for the same location, so none of them is held up by a location
                // the test never reaches.
                step.WaitUserAction.RequiredLocations = new[] { "MilitaryBase" };
            }

            var tutorialManager = StartScene(withTutorial: true);
            // The tutorial's screen, close button and message view are private, so they are
            // reached by reflection.
            var screen = (TutorialScreen)typeof(TutorialManager).GetField("tutorialScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tutorialManager);
            var closeButton = (Component)typeof(TutorialScreen).GetField("closeButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            // The scene's message view holds its typewriter (the start's scene objects fill one level of references).
            var messageView = (TutorialMessageView)typeof(TutorialScreen).GetField("messageView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            messageView.TypeWriter = SceneObjects.Create<UILabelTypewriter>();
            messageView.TypeWriter.transform.SetParent(messageView.transform);

            // One pass per configured step: wait until the screen shows, let the message play out,
            // then close it and tap.
            for (var message = 0; message < baseIntro.Steps.Count; message++)
            {
                Assert.True(EngineLoop.RunUntil(() => screen.gameObject.activeSelf, TimeLimitSeconds), "No tutorial message " + message);
                // The condition is never true, so this simply advances the loop by five seconds.
                // Its return value is deliberately ignored.
                EngineLoop.RunUntil(() => false, 5f);
                // DontRequireReceiver keeps SendMessage from raising an error when no component on
                // the button handles OnClick.
                closeButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                EngineLoop.Tap();
            }

            Assert.True(EngineLoop.RunUntil(() => account.Player.TutorialProgress != null && account.Player.TutorialProgress.Contains("BaseIntro"), TimeLimitSeconds));
            // Once the last step is done, the tutorial screen is hidden.
            Assert.False(screen.gameObject.activeSelf);
        }
    }

    [Fact]
    public void LeavingTheLocationOfATapStepUnblocksTheScreen()
    {
        using (var server = StartServer())
        {
            RegisterDevice(server);
            var baseIntro = server.State.Configuration.Config.TutorialConfig.First(p => p.Name == "BaseIntro");
            baseIntro.StartCondition = new TutorialActionCondition { Name = TutorialConditionName.DynamyticLocationIs };
            baseIntro.StartCondition.Parameters[TutorialParameterName.LocationName] = "MilitaryBase";
            // Only the first step gets a required location, since the test stops at that step.
            baseIntro.Steps[0].WaitUserAction.RequiredLocations = new[] { "MilitaryBase" };

            var tutorialManager = StartScene(withTutorial: true);
            var screen = (TutorialScreen)typeof(TutorialManager).GetField("tutorialScreen", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tutorialManager);
            var messageView = (TutorialMessageView)typeof(TutorialScreen).GetField("messageView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
            messageView.TypeWriter = SceneObjects.Create<UILabelTypewriter>();
            messageView.TypeWriter.transform.SetParent(messageView.transform);
            Assert.True(EngineLoop.RunUntil(() => screen.gameObject.activeSelf, TimeLimitSeconds));
            // The tap step blocks input while it waits inside its location.
            Assert.True(screen.IsInputBlocked);

            // While the progress HUD blocks the input no tutorial location holds, so the tap step is interrupted.
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            EngineLoop.RunFrame();

            Assert.False(screen.IsInputBlocked);
            // The HUD is a persistent singleton, so it is hidden again rather than left shown for
            // later tests in the same process.
            PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        }
    }

    private static GameServerHost StartServer()
    {
        var server = new GameServerHost();
        server.Start();
        var connections = ConfigurationManager<AppConfiguration>.Configuration.WebApiConnections;
        // Points the connection the client uses at the host's base URL, so every request goes to
        // this server.
        connections.Connections[connections.ActiveConnectionName] = server.BaseUrl;
        EngineLoop.Reset();
        return server;
    }

    /// <summary>The device's account on the server, as its registration made it.</summary>
    private static Account RegisterDevice(GameServerHost server)
    {
        // Uses the device id the client itself reports, so the client's login at start matches
        // this account.
        var account = NewAccount.Create(new RegisterRequestDTO { DeviceId = DeviceIdentity.GetDeviceId(), ArmyName = "Tutored Army" }, server.State.Configuration.Config);
        server.State.AddAccount(account);
        return account;
    }

    /// <summary>Loads the start scene and creates its objects as the engine does, the tutorial's manager among them when asked.</summary>
    private static TutorialManager StartScene(bool withTutorial)
    {
        SceneManager.LoadScene(Scene.Start.ToString());
        // A scene loaded with LoadScene becomes active only on the next frame, so a frame is run
        // before the scene's objects are created.
        EngineLoop.RunFrame();
        SceneObjects.Create<LoadingScreen>();
        SceneObjects.Create<StoryManager>();
        SceneObjects.Create<RunBehaviour>();
        // Without the tutorial the manager is not created and null is returned.
        var tutorialManager = withTutorial ? SceneObjects.Create<TutorialManager>() : null;
        SceneObjects.Create<StartScreenController>();
        return tutorialManager;
    }
}
