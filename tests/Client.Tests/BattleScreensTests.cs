using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static GameSession;

/// <summary>
/// The battle's screens: the playback on the field, the result with its reward, then the squad's results and a
/// soldier's details (JOBS.md 19.1-19.3), from the program's start. The soldiers' models are the blank placeholder
/// prefabs of src/Resources/Soldiers; the screens' prefab trees are not in the source: the test builds the part of
/// them its job uses.
/// </summary>
[Collection("Game")]
public class BattleScreensTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Wins the campaign's first mission, one wave, as the battle location's preparation hands it on.</summary>
    private static Battle WinCampaignBattle(GameSession session)
    {
        session.Player.Campaign.InitiateBattle();
        return MissionsTests.FightWave(session);
    }

    /// <summary>The battle scene's top panel (on its panel, its numbers starting at 0), which the screens find when they wake.</summary>
    private static void OpenTopPanel()
    {
        Make<TopPanelPresenter>(3, panel =>
        {
            panel.gameObject.AddComponent<UIPanel>();
            foreach (var indicator in panel.GetComponentsInChildren<ResourceIndicator>(true))
            {
                Field<UILabel>(indicator, "resourceAmountLabel").text = "0";
            }
        });
    }

    /// <summary>The battle scene's screens controller with the given screens as its children.</summary>
    private static MenuScreensController OpenScreens(params MenuScreen[] screens)
    {
        var controller = SceneObjects.Create<MenuScreensController>();
        foreach (var screen in screens)
        {
            screen.transform.SetParent(controller.transform);
        }

        EngineLoop.RunFrame();
        return controller;
    }

    /// <summary>The squad view's row is a prefab, not a live object of the scene.</summary>
    private static void KeepRowAsPrefab(BattleEndSoldiersResultScreen screen)
    {
        var squad = Field<SquadView>(Field<BattleSoldiersStatsView>(Field<BattleEndSoldiersResultPresenter>(screen, "presenter"), "battleSoldierStatsView"), "squadView");
        Field<SoldierBattleResultItem>(squad, "soldierItemPrefab").gameObject.SetActive(false);
    }

    /// <summary>The reward view's numbers, one of each type, as the scene's prefab has them.</summary>
    private static void GiveNumbers(BattleEndRewardScreen screen)
    {
        var rewardView = Field<RewardView>(Field<BattleEndRewardView>(Field<BattleEndRewardPresenter>(screen, "presenter"), "rewardView"), "rewardView");
        var numbers = ((NumericRewardItemViewType[])System.Enum.GetValues(typeof(NumericRewardItemViewType))).Select(type =>
        {
            var number = SceneObjects.Create<NumericRewardItemView>();
            SetField(number, "type", type);
            number.transform.SetParent(rewardView.transform);
            return number;
        }).ToArray();
        SetField(rewardView, "numericRewardViews", numbers);
    }

    private static BattleSoldierDetailsView DetailsView(BattleEndSoldierParametersScreen screen)
    {
        return Field<BattleSoldierDetailsView>(Field<BattleEndSoldierParametersPresenter>(screen, "presenter"), "battleSoldierDetailsView");
    }

    /// <summary>Starts the campaign's first mission and waits for its battle scene, whose objects the test then makes.</summary>
    private static Battle StartCampaignBattle(GameSession session)
    {
        session.Player.Campaign.InitiateBattle();
        Assert.True(session.RunUntil(() => session.Game.CurrentLocation is BattleLocation
            && SceneManager.GetActiveScene().name != Scene.MilitaryBase.ToString() && SceneManager.GetActiveScene().name != Scene.Empty.ToString()));
        return ((BattleLocation)session.Game.CurrentLocation).Battle;
    }

    [Fact]
    public void TheRewardShowsTheBattlesLootAndSkippingItGoesOnToTheSquadResults()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true).Attack = 10000))
        {
            var battle = WinCampaignBattle(session);
            OpenTopPanel();
            var screens = OpenScreens(Make<BattleEndRewardScreen>(4, GiveNumbers), Make<BattleEndSoldiersResultScreen>(4, KeepRowAsPrefab));

            // The speed that the visualization's speed-up button set.
            PersistentGenericSingleton<TimeScaleController>.Instance.SetSpeedUpMultiplier(2f);

            // As the visualizer does after the playback.
            MenuScreensController.Battle.ShowBattleEndReward();

            var presenter = Field<BattleEndRewardPresenter>(screens.GetScreen<BattleEndRewardScreen>(), "presenter");
            Assert.True(Field<UILabel>(Field<BattleResultView>(presenter, "battleResultView"), "victoryLabel").gameObject.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            var view = Field<BattleEndRewardView>(presenter, "rewardView");
            var numbers = Field<NumericRewardItemView[]>(Field<RewardView>(view, "rewardView"), "numericRewardViews").ToDictionary(n => n.Type, n => Field<UILabel>(n, "rewardValue"));
            var cash = "+" + battle.Loot.Money.Virtual;
            Assert.NotEqual(cash, numbers[NumericRewardItemViewType.Cash].text);

            // The first tap ends the numbers' counting, the next closes the reward.
            Click(Field<UITransparentEventButton>(view, "skipViewButton"));
            Assert.Equal(cash, numbers[NumericRewardItemViewType.Cash].text);
            Assert.Equal("+" + battle.Loot.SkillPoints, numbers[NumericRewardItemViewType.SkillPoints].text);
            Assert.Equal("+" + battle.Result.Reward.GameRating, numbers[NumericRewardItemViewType.GameRating].text);
            Assert.IsType<BattleEndRewardScreen>(screens.CurrentScreen);
            Click(Field<UITransparentEventButton>(view, "skipViewButton"));

            Assert.IsType<BattleEndSoldiersResultScreen>(screens.CurrentScreen);
            Assert.True(Field<BattleSoldiersStatsView>(Field<BattleEndSoldiersResultPresenter>(screens.CurrentScreen, "presenter"), "battleSoldierStatsView").IsInitialized);
        }
    }

    [Fact]
    public void AfterAWavesSimulationTheVisualizerPlaysItOnTheFieldThenShowsTheReward()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true).Attack = 10000))
        {
            var battle = StartCampaignBattle(session);
            SceneObjects.Create<SoldierSelector>();
            SceneObjects.Create<BattlePreparationModesManager>();
            SceneObjects.Create<HintController>();
            var grid = Field<Grid>(SceneObjects.Create<BattleVisualizer>(), "grid");
            var screens = OpenScreens(Make<BattleSetupScreen>(4), Make<BattleVisualizationScreen>(3), Make<BattleEndRewardScreen>(4, GiveNumbers));

            // The visualizer puts both squads on their cells, then the wave's preparation shows.
            Assert.True(session.RunUntil(() => screens.CurrentScreen is BattleSetupScreen));
            var soldiers = battle.PlayerSquad.Soldiers.Concat(battle.OpponentSquad.Soldiers).ToList();
            Assert.Equal(soldiers.Select(s => s.Identity), grid.Soldiers.Select(v => v.Identity));
            Assert.All(soldiers, s => Assert.Equal(grid.GetCellPosition(s.InitialPosition), grid.GetSoldier(s.Identity).transform.position));

            var enemy = grid.GetSoldier(battle.OpponentSquad.Soldiers.Single().Identity);
            Assert.True(enemy.IsAlive);

            // As BattleSetupPresenter.ContinueBattle does when the fight button is tapped.
            battle.ContinueBattle();

            Assert.True(session.RunUntil(() => screens.CurrentScreen is BattleVisualizationScreen));
            Assert.True(session.RunUntil(() => screens.CurrentScreen is BattleEndRewardScreen));
            Assert.False(enemy.IsAlive);
            Assert.False(enemy.GetComponent<Collider>().enabled);
        }
    }

    [Fact]
    public void SelectingASoldierInTheSquadResultsShowsHisBattleDetailsAndBackReturns()
    {
        // The first fighter falls in the battle, the second wins it.
        using (var session = new GameSession(account =>
        {
            GameSession.AddSoldier(account, isFighter: true).Attack = 1;
            GameSession.AddSoldier(account, isFighter: true).Attack = 10000;
        }))
        {
            var battle = StartCampaignBattle(session);
            var simulated = false;
            battle.SimulationInfoReceived += () => simulated = true;
            battle.ContinueBattle();
            Assert.True(session.RunUntil(() => simulated));
            OpenTopPanel();
            // The row prefab stays active, as the asset is, so that its copies wake.
            var results = Make<BattleEndSoldiersResultScreen>(6);
            // The details' state control is hidden until a wounded soldier's heal shows on it.
            var details = Make<BattleEndSoldierParametersScreen>(5, screen =>
                Field<UISoldierStateControl>(DetailsView(screen), "stateControl").gameObject.SetActive(false));
            var screens = OpenScreens(results, details);

            // As the reward's skip does after the playback: the squad's rows are built once the buttons are in.
            MenuScreensController.Battle.ShowBattleEndSoldiersResult();
            var squadView = Field<SquadView>(Field<BattleSoldiersStatsView>(Field<BattleEndSoldiersResultPresenter>(results, "presenter"), "battleSoldierStatsView"), "squadView");
            var rows = Field<Dictionary<int, SoldierBattleResultItem>>(squadView, "views");
            Assert.True(session.RunUntil(() => rows.Count == 2));

            var fallen = session.Player.Army.Soldiers.First();
            Assert.True(battle.Result.PlayerSoldiersStateAfterBattle.Single(s => s.Id == fallen.Id).IsDead);

            Click(Field<UITransparentEventButton>(rows[fallen.Id], "itemButton"));

            Assert.IsType<BattleEndSoldierParametersScreen>(screens.CurrentScreen);
            var view = DetailsView(details);
            Assert.Equal(fallen.FullName.ToString(), Field<UILabel>(Field<SoldierIdentityInfoView>(view, "identityInfoView"), "soldierInfoLabel").text);
            Assert.NotNull(Field<Transform>(view, "soldierParent").GetComponentInChildren<SoldierAvatar>());

            Click(Field<UIEventButton>(view, "backButton"));

            Assert.IsType<BattleEndSoldiersResultScreen>(screens.CurrentScreen);
        }
    }
}
