using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The base's buttons that open the inbox (JOBS.md 22.1) and the settings (25.1), from the program's start, in the base
/// scene BaseNavigationTests builds. The popups' prefab parts the jobs use are given as the scene holds them: the
/// inbox's row of a text message (its prefab an object of no live parent) and the settings' tabs, each with its tab
/// page whose toggle is in the tabs' group, the first one's checked when it starts.
/// </summary>
[Collection("Game")]
public class InboxScreensTests
{
    [Fact]
    public void TheInboxButtonOpensTheInboxListingTheServersMessages()
    {
        using (var session = new GameSession(account => Mail(account, "Hello", "Roger")))
        {
            var inbox = Popups(session);
            var view = InboxView(inbox);
            var scene = Base(session, firstStart: false);
            Assert.False(inbox.IsActive);

            scene.Press("inboxButton");

            Assert.True(inbox.IsActive);
            Assert.True(session.RunUntil(() => Snippets(view).Count == 2));
            Assert.Equal(new[] { "Hello", "Roger" }, Snippets(view));
        }
    }

    [Fact]
    public void WithNewMailTheInboxOpensByItselfOnTheBasesFirstStart()
    {
        using (var session = new GameSession(account => Mail(account, "Hello")))
        {
            var inbox = Popups(session);
            var view = InboxView(inbox);

            Base(session, firstStart: true);

            Assert.True(inbox.IsActive);
            Assert.True(session.RunUntil(() => Snippets(view).SequenceEqual(new[] { "Hello" })));
        }
    }

    [Fact]
    public void WithoutNewMailTheInboxStaysClosedOnTheBasesFirstStart()
    {
        using (var session = new GameSession(account => AddSoldier(account)))
        {
            var inbox = Popups(session);

            Base(session, firstStart: true);

            Assert.False(inbox.IsActive);
        }
    }

    [Fact]
    public void TheSettingsButtonOpensTheSettingsOnTheirFirstTabAndTheTabsSwitch()
    {
        using (var session = new GameSession(account => AddSoldier(account)))
        {
            var settings = session.OpenPopupManager<PopupSettings>();
            var presenter = Field<SettingsPresenter>(settings, "presenter");
            var tabs = new SettingsTab[] { Tab<GeneralSettingsTab>(presenter, first: true), Tab<ProfileSettingsTab>(presenter), Tab<SupportSettingsTab>(presenter) };
            SetField(presenter, "tabsViews", tabs);
            Base(session, firstStart: false);

            Click(Field<UIEventButton>(Field<TopPanelView>(TopPanelPresenter.Instance, "topPanelView"), "settingsButton"));

            Assert.True(settings.IsActive);
            Assert.Equal(new[] { true, false, false }, tabs.Select(tab => tab.IsActive));
            Click(Field<UIToggle>(Field<UITabPage>(tabs[2], "tabPage"), "tabToggle"));
            Assert.Equal(new[] { false, false, true }, tabs.Select(tab => tab.IsActive));
        }
    }

    /// <summary>The server's inbox holds a text message of each text (and the army a soldier).</summary>
    private static void Mail(Account account, params string[] texts)
    {
        AddSoldier(account);
        var language = I2.Loc.LocalizationManager.CurrentLanguage ?? "English";
        foreach (var text in texts)
        {
            SocialAccount.Of(account).Notifications.Add(new TextNotificationDTO { Id = text, LocalizedText = new Dictionary<string, string> { { language, text } } });
        }
    }

    /// <summary>The base scene's popup manager with the inbox, and the shop, which the room asks about; returns the inbox.</summary>
    private static PopupInbox Popups(GameSession session)
    {
        return session.OpenPopupManager(typeof(PopupInbox), typeof(PopupShop)).GetComponentInChildren<PopupInbox>(true);
    }

    /// <summary>
    /// The base scene, started as the application's first base start or as a later one (the room offers the inbox
    /// once a run of the application).
    /// </summary>
    private static BaseNavigationTests.BaseScene Base(GameSession session, bool firstStart)
    {
        typeof(MilitaryBaseRoomPresenter).GetField("isFirstStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, firstStart);
        return new BaseNavigationTests.BaseScene(session);
    }

    /// <summary>The inbox popup's list, with its text message row's prefab.</summary>
    private static InboxView InboxView(PopupInbox inbox)
    {
        var view = Field<InboxView>(Field<InboxPresenter>(inbox, "inboxPresenter"), "view");
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var row = new GameObject("TextMessageInboxItemView");
        row.transform.SetParent(prefabs.transform, false);
        var rowView = row.AddComponent<TextMessageInboxItemView>();
        SceneObjects.FillSerializedReferences(rowView, 0);
        SetField(view, "textMessageViewPrefab", rowView);
        return view;
    }

    /// <summary>The text snippets the inbox's rows show, in their order.</summary>
    private static List<string> Snippets(InboxView view)
    {
        return view.GetComponentsInChildren<TextMessageInboxItemView>().OrderBy(row => row.name)
            .Select(row => Field<UILabel>(row, "textMessageSnippetLabel").text).ToList();
    }

    /// <summary>A settings tab under the popup's presenter, its tab page on its object.</summary>
    private static T Tab<T>(SettingsPresenter presenter, bool first = false)
        where T : SettingsTab
    {
        var tab = new GameObject(typeof(T).Name);
        tab.SetActive(false);
        tab.transform.SetParent(presenter.transform, false);
        var page = tab.AddComponent<UIScrollListPage>();
        SceneObjects.FillSerializedReferences(page, 0);
        Field<UIPanel>(page, "contentClipPanel").gameObject.AddComponent<UIScrollView>();
        var toggle = Field<UIToggle>(page, "tabToggle");
        toggle.group = 1;
        toggle.startsActive = first;
        var settingsTab = tab.AddComponent<T>();
        SetField(settingsTab, "tabPage", page);
        SceneObjects.FillSerializedReferences(settingsTab, 1);
        GiveBlankObjects(tab);
        tab.SetActive(true);
        return settingsTab;
    }
}
