using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The PvP opponent's briefing and the workbench (JOBS.md 15.1, 8.1), from the program's start. The screens are made
/// as SoldierScreensTests makes them; the opponent's soldiers stand on the briefing table's slots it builds, and the
/// workbench's camera anchor is the base scene's that BaseNavigationTests builds.
/// </summary>
[Collection("Game")]
public class BriefingScreensTests
{
    /// <summary>A tap, and the frame it takes.</summary>
    private static void Tap(Component button)
    {
        Click(button);
        EngineLoop.RunFrame();
    }

    private static void AddOpponent(GameSession session, string name)
    {
        var opponent = NewAccount.Create(new RegisterRequestDTO { DeviceId = Guid.NewGuid().ToString("N"), ArmyName = name }, session.Server.State.Configuration.Config);
        AddSoldier(opponent, isFighter: true);
        session.Server.State.AddAccount(opponent);
    }

    /// <summary>
    /// The PvP briefing among the base's screens, its reward view with a number of each type as in the prefab, the
    /// briefing table's slot, and the soldier's preview, whose presenter gives the table's slots its switcher when it starts.
    /// </summary>
    private static PvpBriefingScreen PvpBriefing(out SoldierSlot slot)
    {
        slot = SoldierScreensTests.BriefingTable(new GameObject("TableCamera").AddComponent<Camera>());
        var briefing = SoldierScreensTests.Screen<PvpBriefingScreen>(4, screen => SetField(
            Field<RewardView>(Field<PvpBriefingView>(Field<PvpBriefingPresenter>(screen, "opponentArmyPreviewPresenter"), "view"), "rewardView"),
            "numericRewardViews",
            Enum.GetValues(typeof(NumericRewardItemViewType)).Cast<NumericRewardItemViewType>()
                .Select(type => SoldierScreensTests.Make<NumericRewardItemView>(1, number => SetField(number, "type", type))).ToArray()));
        SoldierScreensTests.Screens(briefing, SoldierScreensTests.Screen<AnotherArmySoldierPreviewScreen>(4));
        return briefing;
    }

    /// <summary>The battle map's PvP button, set up as OpponentSelectionPresenter.ShowPvpOpponents does (its rect a widget).</summary>
    private static UIEventButton PvpButton(Arena arena, OpponentData opponent)
    {
        var button = SoldierScreensTests.Make<UIPvpButton>(1, b => SetField(b, "buttonRect", b.gameObject.AddComponent<UIWidget>()));
        button.Setup(new PvpButtonSettings(opponent, arena.UpcomingMissionCountdown));
        return Field<UIEventButton>(button, "button");
    }

    [Fact]
    public void APvpButtonShowsTheOpponentsArmyOnTheBriefingAndItsSwitcherMovesToTheNextOpponent()
    {
        using (var session = new GameSession())
        {
            AddOpponent(session, "Red Army");
            AddOpponent(session, "Blue Army");
            var arena = session.Player.Arena;
            // The battle map's scan asks for the opponents (11.1).
            arena.GetBattleOpponents();
            Assert.True(session.RunUntil(() => arena.ActiveOpponents.Count == 2));
            var briefing = PvpBriefing(out var slot);
            var presenter = Field<PvpBriefingPresenter>(briefing, "opponentArmyPreviewPresenter");
            var armyName = Field<UILabel>(Field<PvpBriefingView>(presenter, "view"), "armyNameLabel");

            Tap(PvpButton(arena, arena.ActiveOpponents[0]));

            Assert.True(briefing.IsActive);
            Assert.Equal("Red Army", armyName.text);
            Assert.Equal(arena.ActiveOpponents[0].RaidOpponentData.Soldiers.Single().Id, slot.Soldier.Id);

            Tap(Field<UIEventButton>(Field<StringSwitcher>(presenter, "opponentsSwitcher"), "forwardButton"));

            Assert.Same(arena.ActiveOpponents[1], arena.SelectedOpponent);
            Assert.Equal("Blue Army", armyName.text);
            Assert.Equal(arena.ActiveOpponents[1].RaidOpponentData.Soldiers.Single().Id, slot.Soldier.Id);
        }
    }

    [Fact]
    public void APvpButtonStillCountingDownToItsOpponentOnlyHints()
    {
        using (var session = new GameSession(account => account.Player.RaidProgress.Timer.Start(TimeSpan.FromHours(1))))
        {
            var briefing = PvpBriefing(out _);
            var hints = SceneObjects.Create<UIHintController>();

            Tap(PvpButton(session.Player.Arena, null));

            Assert.False(briefing.IsActive);
            Assert.Contains(hints.GetComponentsInChildren<UILabel>(), label => label.text == Loc.GetTranslation("Hints", "PvpAwaitingHint"));
        }
    }

    [Fact]
    public void MyChestsInTheShopTakesTheCameraToTheWorkbenchWhoseScreenListsThePlayersChests()
    {
        using (var session = new GameSession(account =>
        {
            AddSoldier(account);
            account.Player.Inventory.SlotItems.Add(new ChestSlotItemDTO { SlotIndex = 0, ChestQuality = ChestQuality.Gold, ItemsCount = 2 });
        }))
        {
            // The base scene's popup manager, with the shop the room asks about.
            session.OpenPopupManager<PopupShop>();
            // The workbench's two chest places in the row that centres them, as in the prefab.
            var places = new List<WorkbenchItemView>();
            var workbench = SoldierScreensTests.Screen<WorkbenchScreen>(4, screen =>
            {
                var view = Field<WorkbenchView>(Field<WorkbenchPresenter>(screen, "presenter"), "view");
                var row = new GameObject("Row").AddComponent<UICenterTable>();
                row.transform.SetParent(view.transform);
                places.AddRange(Enumerable.Range(0, 2).Select(i => SoldierScreensTests.Make<WorkbenchItemView>(1, place => place.transform.SetParent(row.transform))));
                SetField(view, "itemViews", places);
                SetField(view, "layout", row);
            });
            SoldierScreensTests.Make<WorkbenchController>(2);
            var scene = new BaseNavigationTests.BaseScene(session, workbench);
            // The shop's chest section (the shop's sections are not built: the job does not look at them).
            var chests = SceneObjects.Create<ChestShopView>(2);
            EngineLoop.RunFrame();

            Tap(Field<UIEventButton>(Field<UIButtonWithCounter>(chests, "myChestsButton"), "button"));

            Assert.True(session.RunUntil(() => !scene.Camera.IsCameraInTransition));
            scene.AssertAt(MilitaryBaseCameraAnchorId.Workbench);
            Assert.Same(workbench, scene.Screens.CurrentScreen);
            Assert.True(workbench.IsActive);
            Assert.True(places[0].gameObject.activeSelf);
            Assert.False(places[1].gameObject.activeSelf);
            Assert.Equal("IconGoldChest", Field<UISprite>(places[0], "itemIcon").spriteName);
            // With chests on it, the workbench's "get more" button stays orange.
            var view = Field<WorkbenchView>(Field<WorkbenchPresenter>(workbench, "presenter"), "view");
            Assert.Equal(Constants.Colors.ORANGE_MAIN_BUTTON, Field<UIButton>(view, "shopButtonSprite").defaultColor);
        }
    }
}
