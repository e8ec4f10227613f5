using System;
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The soldiers' screens of the base: the troopers list, the soldier's card and its skills tabs, the arsenal popup and
/// another army's soldier (JOBS.md 2.1, 2.3, 2.7, 5.9, 5.12), from the program's start. The screens' prefab trees are
/// not in the source: each screen is made as SceneObjects makes it, and the test gives it the parts of its prefab that
/// its job uses (grid cells, item templates, toggles, and the soldier model's two materials). The card opens in the
/// base scene BaseNavigationTests builds, its soldiers standing in their slots; another army's soldiers stand on the
/// briefing table's slots, which the test makes as the scene holds them.
/// </summary>
[Collection("Game")]
public class SoldierScreensTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>The popups the soldier's card asks the popup manager about.</summary>
    private static readonly Type[] CardPopups = { typeof(PopupSkillInfo), typeof(PopupRepairSkill) };

    /// <summary>A tap, and the frame it takes.</summary>
    private static void Click(Component button)
    {
        GameSession.Click(button);
        EngineLoop.RunFrame();
    }

    /// <summary>
    /// Makes a scene object as SceneObjects does, and before it wakes gives its tree what the prefab has and SceneObjects
    /// leaves blank: its object references an object each, the skill slots their settings asset, scroll views their
    /// panel and table, drag areas their collider, toggles and bars their sprites, sprites an (empty) atlas. Prefabs
    /// stay inactive, as assets are not live objects of the scene.
    /// </summary>
    internal static T Make<T>(int depth, Action<T> prepare = null, bool active = true)
        where T : MonoBehaviour
    {
        return GameSession.Make<T>(depth, behaviour =>
        {
            var gameObject = behaviour.gameObject;
            foreach (var part in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                foreach (var field in part.GetType().GetFields(Fields).Where(f => f.FieldType == typeof(SkillSlotSettings) && f.GetValue(part) == null))
                {
                    var settings = ScriptableObject.CreateInstance<SkillSlotSettings>();
                    SetField(settings, "skillTemplate", Make<SkillView>(3, active: false));
                    field.SetValue(part, settings);
                }
            }

            foreach (var scroll in gameObject.GetComponentsInChildren<UIScrollView>(true))
            {
                scroll.gameObject.AddComponent<UIPanel>();
                new GameObject("Table").AddComponent<UITable>().transform.SetParent(scroll.transform);
            }

            foreach (var drag in gameObject.GetComponentsInChildren<UIDragScrollView>(true))
            {
                drag.gameObject.AddComponent<Collider>();
            }

            foreach (var toggle in gameObject.GetComponentsInChildren<UIToggle>(true))
            {
                toggle.activeSprite = toggle.gameObject.AddComponent<UISprite>();
            }

            foreach (var bar in gameObject.GetComponentsInChildren<UIProgressBar>(true))
            {
                bar.foregroundWidget = bar.foregroundWidget ?? bar.gameObject.AddComponent<UISprite>();
            }

            foreach (var part in gameObject.GetComponentsInChildren<MonoBehaviour>(true).Where(p => p.name.EndsWith("Prefab")))
            {
                part.gameObject.SetActive(false);
            }

            prepare?.Invoke(behaviour);
        }, active);
    }

    /// <summary>A grid's cell (with the collider its taps reach).</summary>
    private static T Cell<T>(Component grid)
        where T : MonoBehaviour
    {
        var cell = Make<T>(2, c => c.gameObject.AddComponent<Collider>());
        cell.transform.SetParent(grid.transform);
        return cell;
    }

    private static T Part<T>(Component parent, string name)
        where T : Component
    {
        var part = new GameObject(name).AddComponent<T>();
        part.transform.SetParent(parent.transform);
        return part;
    }

    /// <summary>A hidden screen.</summary>
    internal static T Screen<T>(int depth, Action<T> prepare = null)
        where T : MenuScreen
    {
        return Make<T>(depth, screen =>
        {
            Field<GameObject>(screen, "root").SetActive(false);
            prepare?.Invoke(screen);
        });
    }

    /// <summary>The base scene's screens controller with the screens as its children.</summary>
    internal static MenuScreensController Screens(params MenuScreen[] screens)
    {
        var controller = Make<MenuScreensController>(1);
        foreach (var screen in screens)
        {
            screen.transform.SetParent(controller.transform);
        }

        EngineLoop.RunFrame();
        return controller;
    }

    /// <summary>The portraits' maker, its soldier model with the body and face materials the model has.</summary>
    private static void Avatars()
    {
        var avatar = Field<SoldierAvatar>(Make<AvatarImageCreator>(2), "avatar");
        avatar.SoldierRenderer.sharedMaterials = new[] { new Material((Shader)null), new Material((Shader)null) };
    }

    /// <summary>The arsenal grid's row prefab with its four slots.</summary>
    private static void ArsenalRows(ArsenalGridView grid)
    {
        var row = Field<ArsenalRowView>(Field<ArsenalRowPool>(grid, "rowPool"), "rowPrefab");
        SetField(row, "slots", Enumerable.Range(0, 4).Select(i => Cell<ArsenalSkillSlotView>(row)).ToArray());
    }

    /// <summary>
    /// The soldier's card, its parts under its hidden root. The skills tabs switch the skills presenter's own grid and
    /// progress views, as in the prefab.
    /// </summary>
    private static SoldierParametersScreen Card()
    {
        return Screen<SoldierParametersScreen>(8, card =>
        {
            var root = Field<GameObject>(card, "root");
            foreach (var part in card.transform.Cast<Transform>().Where(t => t != root.transform).ToList())
            {
                part.SetParent(root.transform);
            }

            var skills = Field<SkillsGridPresenter>(card, "skillsPresenter");
            var grid = skills.SkillsGridView;
            SetField(grid, "gridCells", Enumerable.Range(0, Constants.SoldierActiveSlotsStartIndex).Select(i => Cell<SkillSlotView>(grid)).ToArray());
            SetField(grid, "activeGridCells", Enumerable.Range(0, Constants.SoldierActiveSlotsCount).Select(i => Cell<ActiveSkillSlotView>(grid)).ToArray());
            var progress = Field<SkillsProgressView>(skills, "skillsProgressView");
            SetField(progress, "scrollViewItemPrefab", Make<SkillsProgressListItem>(3, item => SetField(item, "skillTemplate", Make<SkillView>(3, active: false).gameObject), false).gameObject);
            ArsenalRows(Field<ArsenalGridPresenter>(card, "arsenalPresenter").SkillsGridView);

            var tabs = Field<SkillsTabsView>(card, "skillsTabsView");
            SetField(tabs, "skillsGridView", grid);
            SetField(tabs, "skillsProgressView", progress);
            foreach (var button in new[] { "inventoryButton", "skillsProgressButton" })
            {
                SetField(Field<UIEventButton>(tabs, button).gameObject.AddComponent<UIWidgetsAppearanceSwitcher>(), "innerWidgets", new UIWidget[0]);
            }

            // The stats tabs' toggles of the three-tab (arsenal) and of the two-tab layout.
            var statsTabs = Field<StatsTabsView>(card, "statsTabsView");
            foreach (var toggles in new[] { "statsToggle", "settingsToggle" })
            {
                SetField(statsTabs, toggles, new[] { Part<UIToggle>(statsTabs, toggles + 0), Part<UIToggle>(statsTabs, toggles + 1) });
            }
        });
    }

    private static string ShownName(SoldierParametersScreen card)
    {
        return Field<UILabel>(Field<SoldierIdentityInfoView>(Field<SoldierInfoPresenter>(card, "soldierInfoPresenter"), "soldierWindow"), "soldierInfoLabel").text;
    }

    /// <summary>The arsenal popup with its presenter's grid as the popup's prefab has it, and the card's popups.</summary>
    private static PopupArsenal ArsenalPopup(GameSession session)
    {
        var popup = session.OpenPopupManager(CardPopups.Append(typeof(PopupArsenal)).ToArray()).GetComponentInChildren<PopupArsenal>(true);
        SetField(popup, "presenter", Make<ArsenalGridPopupPresenter>(4, presenter =>
        {
            var grid = Field<ArsenalGridView>(presenter, "view");
            ArsenalRows(grid);
            SetField(Field<RowContentSlideController>(presenter, "slideController"), "grid", grid);
        }));
        return popup;
    }

    private static TroopersListView ShowTroopersList(TroopersListScreen list, params MenuScreen[] others)
    {
        // As MilitaryBaseRoomPresenter.View_TrooperListButtonClick does.
        Screens(others.Prepend(list).ToArray()).ShowScreen<TroopersListScreen>();
        EngineLoop.RunFrame();
        return Field<TroopersListView>(Field<TroopersListPresenter>(list, "presenter"), "view");
    }

    [Fact]
    public void TheTroopersListShowsASlotForEachSoldierThenFreeSlotsUpToTheWarehouse()
    {
        using (var session = new GameSession(account => { GameSession.AddSoldier(account); GameSession.AddSoldier(account); }))
        {
            Avatars();

            var view = ShowTroopersList(Screen<TroopersListScreen>(4));

            Assert.Equal(session.Player.Army.Soldiers.Select(s => s.Id), view.SoldierSlots.Select(s => s.SoldierId));
            Assert.Equal("Doe2", Field<UILabel>(view.SoldierSlots.Last(), "soldersSurnameLabel").text);
            var warehouse = (Warehouse)session.Player.MilitaryBase.GetRoom(RoomName.Warehouse);
            Assert.Equal(warehouse.Capacity - 2, view.FreeSlots.Count());
            Assert.Equal(6 * 3 - warehouse.Capacity, view.LockedSlots.Count());
        }
    }

    [Fact]
    public void TheTroopersListsBuyButtonFinishesAHealingWhoseWoundHasNoName()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, woundedFor: TimeSpan.FromHours(1)).Wound.Name = WoundName.None))
        {
            Avatars();
            var view = ShowTroopersList(Screen<TroopersListScreen>(4));
            var soldier = session.Player.Army.Soldiers.Single();
            Assert.Equal(SoldierState.Healing, soldier.State);

            Click(Field<UIEventButton>(Field<UISoldierStateControl>(view.SoldierSlots.Single(), "stateControl"), "buyButton"));

            Assert.True(session.RunUntil(() => soldier.State == SoldierState.NotBusy));
        }
    }

    [Fact]
    public void SelectingASoldierInTheListShowsHisCardAndTakesTheCameraToHisSlot()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account);
            GameSession.AddSoldier(account).SkillSlots[1].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 4 };
        }))
        {
            Avatars();
            session.OpenPopupManager(CardPopups);
            var list = Screen<TroopersListScreen>(4);
            var card = Card();
            var scene = new BaseNavigationTests.BaseScene(session, list, card);
            var soldier = session.Player.Army.Soldiers.Last();
            var slot = PlayerSoldierSlotsController.Instance.FindSlot(soldier, out _);
            Assert.NotNull(slot.AnimatedSoldier);
            scene.Press("troopersListButton");
            EngineLoop.RunFrame();
            var view = Field<TroopersListView>(Field<TroopersListPresenter>(list, "presenter"), "view");

            Click(Field<UITransparentEventButton>(view.SoldierSlots.Single(s => s.SoldierId == soldier.Id), "slotButton"));

            Assert.Same(card, scene.Screens.CurrentScreen);
            Assert.True(card.IsActive);
            Assert.True(session.RunUntil(() => !SoldierSlotsNavigationController.Instance.IsNavigationInProgress));
            Assert.Equal(slot.CameraPivot.position, scene.CameraTransform.position);
            Assert.Equal(soldier.FullName.ToString(), ShownName(card));
            var skills = Field<SkillsGridPresenter>(card, "skillsPresenter").SkillsGridView.SkillViews;
            Assert.Equal(SkillName.Adrenaline, skills.Single().Skill.Name);
        }
    }

    [Fact]
    public void TheCardsSkillsTabsSwitchBetweenTheInventoryAndTheSkillsProgress()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            session.OpenPopupManager(CardPopups);
            var card = Card();
            Screens(card);
            MenuScreensController.MilitaryBase.ShowSoldier(session.Player.Army.Soldiers.Single());
            var tabs = Field<SkillsTabsView>(card, "skillsTabsView");
            var inventory = Field<GameObject>(Field<SkillsGridView>(tabs, "skillsGridView"), "inventorySlotsParent");
            var progress = Field<SkillsProgressView>(tabs, "skillsProgressView");
            var progressPanel = Field<UIScrollView>(progress, "scrollView").panel;

            Click(Field<UIEventButton>(tabs, "skillsProgressButton"));

            Assert.Equal(SkillsTabsView.State.SkillsProgress, tabs.CurrentState);
            Assert.False(inventory.activeSelf);
            Assert.Equal(Field<int>(progress, "visibleViewPanelDepth"), progressPanel.depth);

            Click(Field<UIEventButton>(tabs, "inventoryButton"));

            Assert.Equal(SkillsTabsView.State.Inventory, tabs.CurrentState);
            Assert.True(inventory.activeSelf);
            Assert.Equal(Field<int>(progress, "hiddenViewPanelDepth"), progressPanel.depth);
        }
    }

    [Fact]
    public void TheArsenalPopupListsTheArsenalsSkillsAndEquipTakesTheCameraToTheFirstFighterAndOpensHisArsenalTab()
    {
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account);
            GameSession.AddSoldier(account, isFighter: true);
            account.Player.Arsenal.OccupiedSlots.Add(new SkillSlotDTO { Index = Constants.ArsenalSlotsStartIndex, Entity = new SkillData { Name = SkillName.Adrenaline, Value = 4 } });
            account.Player.Arsenal.FreeSlotsCount--;
        }))
        {
            var popup = ArsenalPopup(session);
            var card = Card();
            var scene = new BaseNavigationTests.BaseScene(session, card);
            var fighter = session.Player.Army.ReadyFighters.Single();

            scene.Press("arsenalButton");

            var presenter = Field<ArsenalGridPopupPresenter>(popup, "presenter");
            Assert.Equal(SkillName.Adrenaline, Field<ArsenalGridView>(presenter, "view").SkillViews.Single().Skill.Name);

            Click(Field<UIEventButton>(presenter, "equipButton"));

            Assert.True(session.RunUntil(() => !SoldierSlotsNavigationController.Instance.IsNavigationInProgress));
            Assert.Equal(PlayerSoldierSlotsController.Instance.FindSlot(fighter, out _).CameraPivot.position, scene.CameraTransform.position);
            Assert.False(popup.IsActive);
            Assert.True(card.IsActive);
            Assert.Equal(fighter.FullName.ToString(), ShownName(card));
            Assert.Equal(StatsTabsView.Tab.Arsenal, Field<StatsTabsView.Tab>(Field<StatsTabsView>(card, "statsTabsView"), "currentTab"));
        }
    }

    [Fact]
    public void WithNoSoldiersTheArsenalPopupBuildsNoGridAndEquipOnlyHints()
    {
        using (var session = new GameSession())
        {
            var popup = ArsenalPopup(session);
            var hints = SceneObjects.Create<UIHintController>();

            PopupManager.ShowArsenal();

            var presenter = Field<ArsenalGridPopupPresenter>(popup, "presenter");
            Assert.Equal(0, Field<ArsenalGridView>(presenter, "view").RowsCount);

            Click(Field<UIEventButton>(presenter, "equipButton"));

            Assert.True(popup.IsActive);
            Assert.Contains(hints.GetComponentsInChildren<UILabel>(), label => label.text == Loc.GetTranslation("Hints", "Hint1"));
        }
    }

    [Fact]
    public void TappingAnOpponentOnTheBriefingTableTakesTheCameraToHimAndShowsHisPreview()
    {
        using (var session = new GameSession())
        {
            var camera = new GameObject("TableCamera").AddComponent<Camera>();
            var slot = BriefingTable(camera);
            // The briefing's reward view has a number of each type, as in the prefab.
            var briefing = Screen<MissionBriefingScreen>(4, screen =>
            {
                var reward = Field<RewardView>(Field<MissionBriefingView>(Field<MissionBriefingPresenter>(screen, "briefingPresenter"), "view"), "rewardView");
                SetField(reward, "numericRewardViews", Enum.GetValues(typeof(NumericRewardItemViewType)).Cast<NumericRewardItemViewType>()
                    .Select(type => Make<NumericRewardItemView>(1, number => SetField(number, "type", type))).ToArray());
            });
            var preview = Screen<AnotherArmySoldierPreviewScreen>(4);
            Screens(briefing, preview);
            var campaign = session.Player.Campaign;
            var mission = campaign.GetMission(campaign.CurrentMissionIndex);

            // As CampaignPresenter does with the mission picked on the campaign's map.
            MenuScreensController.MilitaryBase.ShowCampaignBriefing(mission);
            Assert.Same(mission.Enemies.First().Soldier, slot.Soldier);

            EngineLoop.Tap(camera.WorldToScreenPoint(slot.transform.position));

            Assert.True(session.RunUntil(() => preview.IsActive));
            var presenter = Field<AnotherArmySoldierPreviewPresenter>(preview, "soldierInfoPresenter");
            Assert.Equal(slot.Soldier.FullName.ToString(), Field<UILabel>(Field<SoldierIdentityInfoView>(presenter, "identityInfoView"), "soldierInfoLabel").text);
            Assert.True(session.RunUntil(() => camera.transform.position == slot.CameraPivot.position));
        }
    }

    /// <summary>
    /// The briefing table's line of slots as the scene holds it: its one slot ten ahead of the table's camera pivot,
    /// with the soldiers' count over it, its tap object seen by the table's camera, and the camera's pivot before it.
    /// </summary>
    internal static SoldierSlot BriefingTable(Camera camera)
    {
        var slot = Make<SoldierSlot>(1, s =>
        {
            Make<SoldierSlotSoldierCountBillboard>(1).transform.SetParent(s.transform);
            var tap = Field<TapInteractiveObject>(s, "interactiveObject");
            tap.gameObject.AddComponent<Collider>();
            tap.SetInteractionCamera(camera);
        });
        slot.transform.position = new Vector3(0f, 0f, 10f);
        slot.CameraPivot.position = new Vector3(0f, 1f, 7f);
        Make<AnotherArmySoldierSlotsController>(2, table =>
        {
            var creator = Field<SoldierSlotsCreator>(table, "slotsCreator");
            SetField(creator, "slots", new System.Collections.Generic.List<SoldierSlot> { slot });
            SetField(creator, "interactionCamera", camera);
            SetField(Field<SlotsLineNavigation>(table, "slotsNavigation"), "cam", camera);
        });
        return slot;
    }
}
