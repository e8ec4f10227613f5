/*
 * Checks the jobs that the UI starts beside the main screens: social network messages and
 * connects, VK invites and groups, the bug report mail, the settings' sign-out, rating, push
 * registration and the quit prompt. Each test builds what it needs on top of a GameSession, often
 * a popup manager made with OpenPopupManager and private fields set or read through reflection. It
 * then presses a button or calls a model method and checks the server account, the binding's
 * recorded calls or the popup state. WithVk connects VK first for the tests that need it.
 */
using System.Globalization;
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using GameServer;
using Start;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs the UI starts beside the game's main screens (JOBS.md 22.4, 23.4, 23.5, 25.5-25.7, 26.1, 28.1), from the program's start.
/// </summary>
[Collection("Game")]
public class PlayerServicesTests
{
    /// <summary>
    /// These are the binding flags for the private instance fields that the tests reach by
    /// reflection.
    /// </summary>
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void TheConnectANetworkMessageOffersTheFirstConnectRewardsAndOpensTheNetworkSelection()
    {
        // One social notification on the server account gives the inbox one new message of the
        // social-login kind.
        using (var session = new GameSession(account => SocialAccount.Of(account).SocialNotifications = 1))
        {
            var inbox = session.Player.Inbox;
            Assert.Equal(1, inbox.NewMessagesCount);
            inbox.LoadMessages();
            Assert.True(session.RunUntil(() => inbox.Messages.Count == 1));
            var message = Assert.IsType<SocialNetworkLoginInboxMessage>(inbox.Messages[0]);
            var notConnected = session.Player.SocialConnections.Count(c => !c.IsExists);
            // The first-connect reward is the per-network ConnectReward.Real times the networks
            // not yet connected; with 3 unconnected and 5 each, the message offers 15.
            Assert.Equal(notConnected * GameContext.GameConfiguration.SocialConfig.ConnectReward.Real, message.FirstConnectRewardSummary.Real);
            // The selection popup is created before ApplyAction, so the action has a popup to
            // open.
            var selection = session.OpenPopupManager<PopupSocialNetworkSelect>();

            message.ApplyAction();

            Assert.True(selection.IsActive);
        }
    }

    [Fact]
    public void ClosingTheNetworkSelectionAfterAnEarlierConnectReportsNoConnect()
    {
        using (var session = new GameSession())
        {
            var selection = session.OpenPopupManager<PopupSocialNetworkSelect>();
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            bool? firstClose = null;
            // The first callback must get true, because VK connects while the selection is open.
            PopupManager.ShowNotConnectedSocialNetworksSelection(connected => firstClose = connected);
            vk.Connect();
            Assert.True(session.RunUntil(() => firstClose == true));

            bool? secondClose = null;
            PopupManager.ShowNotConnectedSocialNetworksSelection(connected => secondClose = connected);
            // Closing the selection without a new connect must report false, even though VK was
            // connected before.
            GameSession.Click(GameSession.Field<UIEventButton>(selection, "closeButton"));

            Assert.False(secondClose);
        }
    }

    [Fact]
    public void InvitingAVkFriendSendsHimTheInvitation()
    {
        WithVk((session, vk) =>
        {
            // Facebook (whose stand-in signs in on a device only, where the Java side names no country for VK) is connected
            // too: the invite dialog asks for the network first.
            Application.platform = RuntimePlatform.Android;
            // Facebook is connected on Android, then the platform is set back to the editor for
            // the dialog.
            var facebook = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Facebook);
            var connected = false;
            facebook.ConnectSucceeded += () => connected = true;
            facebook.Connect();
            Assert.True(session.RunUntil(() => connected));
            Application.platform = RuntimePlatform.WindowsEditor;
            // A popup manager holding both popups lets the network choice lead on to the invite
            // popup.
            var popups = session.OpenPopupManager(2, typeof(PopupSocialNetworkSelect), typeof(PopupInviteFriends));
            PopupManager.ShowInviteFriendsDialog();
            // The item is found by its private socialConnection, so the VK entry is pressed and
            // not Facebook's.
            var item = popups.GetComponentsInChildren<SocialNetworkSelectItemView>().Single(i => GameSession.Field<SocialConnection>(i, "socialConnection") == vk);
            GameSession.Click(GameSession.Field<UIEventButton>(item, "selectButton"));
            Assert.True(popups.GetComponentInChildren<PopupInviteFriends>(true).IsActive);
            // The recorded requests are cleared so that only the invite sent below is checked.
            VKBindingAndroid.StandInSentRequests.Clear();

            vk.Invite("7", "Join my army");

            // The friend id "7" is expected to reach the binding as the number 7.
            Assert.Contains((7L, "Join my army"), VKBindingAndroid.StandInSentRequests);
        });
    }

    [Fact]
    public void JoiningTheVkGroupPaysTheJoinReward()
    {
        WithVk((session, vk) =>
        {
            var group = vk.AllGroups.First();
            var money = session.Player.Resources.Money;
            string joined = null;
            group.Joined += id => joined = id;

            group.Join();

            Assert.True(session.RunUntil(() => joined != null));
            // Joining pays the group's JoinReward on top of the money held before.
            Assert.Equal(money + group.JoinReward, session.Player.Resources.Money);
            // The joined group is recorded both in the binding's group list and in the server
            // account's VK groups.
            Assert.Contains(int.Parse(group.Info.Id), VKBindingAndroid.StandInGroups);
            Assert.Contains(group.Info.Id, session.Account.Player.SocialConnections.Vk.Groups);
        });
    }

    [Fact]
    public void TheBugReportIsMailedToTheFeedbackAddressWithThePlayersId()
    {
        using (var session = new GameSession())
        {
            PersistentGenericSingleton<IssueEmailReporter>.Instance.SendEmailReport();

            // The report is read from the last composed email, which must go to the feedback
            // address and carry the player's id.
            var email = EtceteraAndroid.ComposedEmails.Last();
            Assert.Equal(GameContext.GameConfiguration.Links.Feedback, email.ToAddress);
            Assert.Contains("PlayerID: " + session.Player.Id, email.Text);
        }
    }

    [Fact]
    public void SigningOutOfGooglePlayInTheProfileTabClosesTheSettings()
    {
        using (var session = new GameSession())
        {
            var settings = session.OpenPopupManager<PopupSettings>();
            var closed = false;
            PopupManager.Instance.PopupClosed += () => closed = true;
            settings.Show();
            // Unity delays Awake and OnEnable on an inactive object, so the tab's private fields
            // are set before its startup code runs at SetActive(true).
            var tabObject = new GameObject("ProfileSettingsTab");
            tabObject.SetActive(false);
            var tab = tabObject.AddComponent<ProfileSettingsTab>();
            var buttons = SceneObjects.Create<GoogleButtonsController>();
            typeof(ProfileSettingsTab).GetField("googleButtons", Fields).SetValue(tab, buttons);
            typeof(SettingsTab).GetField("tabPage", Fields).SetValue(tab, tabObject.AddComponent<UIScrollListPage>());
            tabObject.SetActive(true);
            var signOut = (UIEventButton)typeof(GoogleButtonsController).GetField("signOutButton", Fields).GetValue(buttons);

            signOut.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            // Signing out must raise PopupClosed and leave the settings popup hidden.
            Assert.True(closed);
            Assert.False(settings.IsActive);
        }
    }

    [Fact]
    public void RatingTheGameOpensItsStorePage()
    {
        using (var session = new GameSession())
        {
            ConfigurationManager<AppConfiguration>.Configuration.Credentials.StoreLink = "market://details?id=stand.in";
            var rateMe = session.CommonPopups().RateMePopup;
            var confirm = (UIEventButton)typeof(PopupRateMe).GetField("confirmButton", Fields).GetValue(rateMe);

            confirm.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            // The rate popup's confirm button must open the configured store link last.
            Assert.Equal("market://details?id=stand.in", Application.openedURLs.Last());
        }
    }

    [Fact]
    public void TheDeviceRegistersForPushesWithItsPushwooshIdAndTheServerKeepsIt()
    {
        using (var session = new GameSession())
        {
            Assert.False(string.IsNullOrEmpty(session.Game.PushwooshId));
            // The push id is the device's unique identifier, and the server account keeps the same
            // value.
            Assert.Equal(SystemInfo.deviceUniqueIdentifier, session.Game.PushwooshId);
            Assert.Equal(session.Game.PushwooshId, session.Account.PushWooshHardwareId);
        }
    }

    [Fact]
    public void BackWithNoScreenAsksToQuitAndYesQuits()
    {
        using (var session = new GameSession())
        {
            // A popup manager and a menu screens controller must exist, so that Escape with no
            // screen open has a handler.
            session.OpenPopupManager();
            SceneObjects.Create<MenuScreensController>();
            var common = session.CommonPopups();
            var quit = (PopupApplicationQuit)typeof(CommonPopupManager).GetField("applicationQuitPopup", Fields).GetValue(common);
            EngineLoop.RunFrame();
            // The flag is static and outlives a test, so it is reset before the listener is made.
            QuitListener.Quitted = false;
            new GameObject("QuitListener").AddComponent<QuitListener>();

            EngineLoop.PressKey(KeyCode.Escape);

            // Escape must show the quit popup, and its yes button must lead to the engine's quit
            // callback.
            Assert.True(quit.IsActive);
            var yes = (UIEventButton)typeof(PopupApplicationQuit).GetField("yesButton", Fields).GetValue(quit);
            yes.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(QuitListener.Quitted);
        }
    }

    /// <summary>Hears the engine's OnApplicationQuit.</summary>
    public sealed class QuitListener : MonoBehaviour
    {
        /// <summary>
        /// The engine's callback sets this flag, and the test reads it after pressing yes.
        /// </summary>
        public static bool Quitted;

        private void OnApplicationQuit()
        {
            Quitted = true;
        }
    }

    /// <summary>
    /// Connects VK (offered to devices in its countries) with the stand-in's test user, then runs the job.
    /// </summary>
    private static void WithVk(System.Action<GameSession, SocialConnection> job)
    {
        using (var session = new GameSession())
        {
            // Connect runs in the background, so the job starts only after ConnectSucceeded has
            // fired.
            var vk = session.Player.SocialConnections.First(c => c.SocialNetworkInfo.Name == SocialNetworkName.Vk);
            var connected = false;
            vk.ConnectSucceeded += () => connected = true;
            vk.Connect();
            Assert.True(session.RunUntil(() => connected));
            job(session, vk);
        }
    }
}
