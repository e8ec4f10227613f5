/*
 * Exercises debug testers, overlays and two small UI rules, each inside a fresh GameSession. Each
 * test creates its objects in the scene and sets their private fields by reflection where a prefab
 * would. It then drives a frame or RunUntil until the observable result appears. Several tests set
 * Application.platform to Android so that device-only paths run, and testers drawn with
 * immediate-mode GUI are pressed with EngineLoop.ClickGUIButton by their captions.
 */
using System.Reflection;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The test behaviours and debug overlays of the first commit (JOBS.md §29) and the VIP campaign's bonus conditions (§17.5), from the program's start.</summary>
[Collection("Game")]
public class DebugScreensTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void TheFacebookTestersLoginButtonLogsTheTestUserIn()
    {
        using (var session = new GameSession())
        {
            // The platform is set before the tester is created and its first frame runs, so its
            // start code already sees Android.
            Application.platform = RuntimePlatform.Android;
            SceneObjects.Create<FacebookAuthorizationTest>();
            EngineLoop.RunFrame();
            SocialNetworkAccessData token = null;
            // Subscribed before the click, so the login result is captured even if it arrives
            // within the same frames.
            FacebookSocialNetwork.Instance.LoginSucceed += e => token = e;

            EngineLoop.ClickGUIButton("Login");

            Assert.True(session.RunUntil(() => token != null));
            Assert.Equal(Facebook.Unity.FB.StandInTestUser.Id, token.UserId);

            // The SDK's session outlives the test's objects: the next test starts logged out.
            FacebookSocialNetwork.Instance.LogOut();
        }
    }

    [Fact]
    public void TheFarmTestersContinueButtonPlaysTheFarmBattlesWave()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true)))
        {
            var farm = session.Player.Farm;
            farm.SelectMission("FarmMission_Depot");
            farm.InitiateBattle();
            // The wait makes sure the farm battle exists before the tester is created and its
            // button is pressed.
            Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle != null));
            SceneObjects.Create<FarmTests>();
            BattleLogReceivedEventArgs log = null;
            farm.BattleLogReceived += e => log = e;

            EngineLoop.ClickGUIButton("Continue mission");

            Assert.True(session.RunUntil(() => log != null));
            Assert.NotNull(log.BattleData.SimulationInfo);
        }
    }

    [Fact]
    public void TheAvatarRenderTestersReloadButtonReloadsItsScene()
    {
        using (var session = new GameSession())
        {
            var tester = SceneObjects.Create<TestAvatarRender>();
            var loaded = 0;
            // The count is checked right after the click with no further frames, so exactly one
            // load must happen inside ClickGUIButton.
            SceneManager.sceneLoaded += (scene, mode) => loaded++;

            EngineLoop.ClickGUIButton("RELOAD SCENE");

            Assert.Equal(1, loaded);
            Assert.Equal(Scene.MilitaryBase.ToString(), SceneManager.GetActiveScene().name);
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // this shows the tester went away with the old scene.
            Assert.True(tester == null);
        }
    }

    [Fact]
    public void TheBuildInfoOverlayOfTheShippedConfigurationHidesTheFpsCounter()
    {
        using (var session = new GameSession())
        {
            var overlay = new GameObject("BuildInfoView");
            // The object stays inactive until fpsCounter is assigned, so the view's activation
            // code sees the wired field.
            overlay.SetActive(false);
            var view = overlay.AddComponent<BuildInfoView>();
            var fpsCounter = new GameObject("fpsCounter");
            fpsCounter.transform.SetParent(overlay.transform);
            typeof(BuildInfoView).GetField("fpsCounter", Fields).SetValue(view, fpsCounter);

            overlay.SetActive(true);
            EngineLoop.RunFrame();

            Assert.Same(view, BuildInfoView.Instance);
            Assert.False(fpsCounter.activeSelf);
        }
    }

    [Fact]
    public void TappingTheVipBonusShowsItsConditions()
    {
        // The starting mission decides which campaign VipCampaignChain.CurrentCampaign gives
        // ShowReward below.
        using (var session = new GameSession(account => account.Player.CampaignProgress.MissionId = "CampaignMission_Campaign1A_Mission11_21"))
        {
            var popups = session.CommonPopups();
            var view = SceneObjects.Create<VipCampaignOptionalRewardInteractiveView>(2);
            view.ShowReward(session.Player.VipCampaignChain.CurrentCampaign);
            var button = (Component)typeof(VipCampaignOptionalRewardInteractiveView).GetField("optionalRewardButton", Fields).GetValue(view);

            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            var message = (UILabel)typeof(PopupNotification).GetField("messageLabel", Fields).GetValue(popups.PopupCustomNotification);
            // Contains is used because the check only needs the message key to appear in the
            // label's text.
            Assert.Contains("OptionalRewardAvailablePopupMessage", message.text);
        }
    }

    [Fact]
    public void OffTheIPhoneTheSupportTabHidesPurchaseRestoring()
    {
        using (var session = new GameSession())
        {
            Application.platform = RuntimePlatform.Android;
            var tabObject = new GameObject("SupportSettingsTab");
            // As with the overlay, the tab is built inactive and activated only once every field
            // it reads is set.
            tabObject.SetActive(false);
            var tab = tabObject.AddComponent<SupportSettingsTab>();
            // tabPage is declared on the base SettingsTab, so the field is looked up on that type
            // rather than on SupportSettingsTab.
            typeof(SettingsTab).GetField("tabPage", Fields).SetValue(tab, tabObject.AddComponent<UIScrollListPage>());
            foreach (var button in new[] { "sendReportButton", "resetGameProgressButton", "restorePurchasesButton" })
            {
                typeof(SupportSettingsTab).GetField(button, Fields).SetValue(tab, new GameObject(button).AddComponent<UIEventButton>());
            }

            var group = new GameObject("restorePurchasesGroup");
            typeof(SupportSettingsTab).GetField("restorePurchasesGroup", Fields).SetValue(tab, group);
            tabObject.SetActive(true);
            var restore = (Component)typeof(SupportSettingsTab).GetField("restorePurchasesButton", Fields).GetValue(tab);

            // Android's purchase manager can't restore (it throws): the button is not offered, and a tap does nothing.
            restore.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            // The tab hides the whole group, not only the button, so the test checks the group's
            // own active flag.
            Assert.False(group.activeSelf);
        }
    }
}
