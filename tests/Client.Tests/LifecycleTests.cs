/*
 * Runs a full GameSession through the client's failure and lifecycle paths. It covers a request
 * the server does not serve, one the server refuses, a client version the server has retired, and
 * the app losing and regaining focus during a battle on Android. Each test sets up the server or
 * the platform first and then starts one player action. It pumps frames with RunUntil until a
 * popup shows, then presses the popup's private button through reflection and waits for the
 * outcome. The popups are fetched before the action so that the waits can watch them.
 */
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Start;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the app's lifecycle and its error handling (JOBS.md 1.9, §28), from the program's start.</summary>
[Collection("Game")]
public class LifecycleTests
{
    [Fact]
    public void ARequestTheServerCouldNotServeIsSentAgainWhenThePlayerRetries()
    {
        // Disposing the session at the end of the using block tears down the game, so each test
        // starts from a fresh program start.
        using (var session = new GameSession())
        {
            var popups = session.CommonPopups();
            NameValidatedEventArgs validated = null;
            session.Player.Name.Validated += e => validated = e;
            // Only one request is answered as unavailable, so the request sent again after the
            // player retries gets through and Validated fires.
            session.Server.UnavailableRequests = 1;

            session.Player.Name.Validate("Retried");

            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            // No result yet shows that the first attempt ended at the popup and not at the name
            // check.
            Assert.Null(validated);
            // The accept button is a private field, so it is read by reflection; sending OnClick
            // to it acts as the player's tap.
            var retry = (UIEventButton)typeof(PopupNotification).GetField("acceptButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popups.PopupCustomNotification);
            retry.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(session.RunUntil(() => validated != null));
            Assert.Equal("Retried", validated.ResultName);
        }
    }

    [Fact]
    public void ARefusedRequestShowsTheErrorPopupWhoseButtonLogsInAgain()
    {
        using (var session = new GameSession())
        {
            var popups = session.CommonPopups();
            NameValidatedEventArgs validated = null;
            session.Player.Name.Validated += e => validated = e;
            var logins = 0;
            // Counts successful device logins by the server's log lines, so the wait below can
            // tell that the button really logged in again.
            session.Server.Logged += line => logins += line.Contains("/api/account/device/login -> 200") ? 1 : 0;
            // Only the next request is refused, which leaves the later login free to succeed.
            session.Server.FailingRequests = 1;

            session.Player.Name.Validate("Refused");

            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            Assert.Null(validated);
            var button = (UIEventButton)typeof(PopupNotification).GetField("acceptButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popups.PopupCustomNotification);
            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // The longer start timeout is used because logging in again runs the startup path
            // until the military base location is current.
            Assert.True(session.RunUntil(() => logins == 1 && session.Game.CurrentLocation is MilitaryBaseLocation, GameSession.StartTimeoutSeconds));
        }
    }

    [Fact]
    public void AClientVersionTheServerNoLongerServesIsSentToTheStoreForTheUpdate()
    {
        using (var session = new GameSession())
        {
            var popups = session.CommonPopups();
            var configuration = Dranera.Unity.Common.Core.ConfigurationManager<AppConfiguration>.Configuration;
            configuration.Credentials.StoreLink = "market://details?id=stand.in";
            // Listing the client's own configured version as retired makes the server turn away
            // this client's next request.
            session.Server.RetiredClientVersions.Add(configuration.Version);

            session.Player.Name.Validate("Outdated");

            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            GameSession.Click(GameSession.Field<UIEventButton>(popups.PopupCustomNotification, "acceptButton"));
            // The popup's accept button is expected to open the configured store link and no other
            // address.
            Assert.True(session.RunUntil(() => Application.openedURLs.Contains("market://details?id=stand.in")));
        }
    }

    [Fact]
    public void ComingBackToABattleOnAndroidAsksToResumeIt()
    {
        using (var session = new GameSession())
        {
            // The platform is switched to Android before any frame runs, because the resume prompt
            // is expected on that platform.
            Application.platform = RuntimePlatform.Android;
            var popup = (PopupResumeGame)typeof(CommonPopupManager).GetField("popupResumeGame", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(session.CommonPopups());
            var screens = SceneObjects.Create<MenuScreensController>();
            var battleScreen = SceneObjects.Create<BattleVisualizationScreen>();
            battleScreen.transform.SetParent(screens.transform);
            // The scene's data gives the screen its root object; SceneObjects fills only components.
            typeof(MenuScreen).GetField("root", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(battleScreen, new GameObject("root"));
            PersistentGenericSingleton<CradleController>.Instance.SetIsReloginAfterCradle(false);
            // One frame lets the newly created controller and screen start before the battle
            // visualization is shown.
            EngineLoop.RunFrame();
            MenuScreensController.Battle.ShowBattleVisualization();

            // Losing and then regaining focus acts as the player leaving the app and coming back
            // to it.
            EngineLoop.SetApplicationFocus(false);
            EngineLoop.SetApplicationFocus(true);

            // The resume popup pauses the game by setting the time scale to 0; accepting it must
            // hide the popup and set the scale back to 1.
            Assert.True(session.RunUntil(() => popup.IsActive && Time.timeScale == 0f));
            ((UIEventButton)typeof(PopupResumeGame).GetField("acceptButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup)).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.False(popup.IsActive);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
