using System.Linq;
using System.Reflection;
using Start;
using UnityEngine;
using Xunit;
using static GameSession;

/// <summary>
/// The battle's screens after the playback: the result with its reward, then the squad's results (JOBS.md 19.2), from
/// the program's start. The screens' prefab trees are not in the source: the test builds the part of them its job uses.
/// </summary>
[Collection("Game")]
public class BattleScreensTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Wins the campaign's first mission, one wave, as the battle location's preparation hands it on.</summary>
    private static Battle WinCampaignBattle(GameSession session)
    {
        session.Player.Campaign.InitiateBattle();
        Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle?.BattleSquadPreparation != null));
        var battle = ((BattleLocation)session.Game.CurrentLocation).Battle;
        var simulated = false;
        battle.SimulationInfoReceived += () => simulated = true;
        battle.ContinueBattle();
        Assert.True(session.RunUntil(() => simulated));
        return battle;
    }

    /// <summary>
    /// Makes a scene's object as SceneObjects does, and gives it, before it wakes, the scene's data that the job reads:
    /// blank objects for its tree's object references (a screen's root hidden) and what <paramref name="sceneData"/> sets.
    /// </summary>
    private static T Create<T>(int depth, System.Action<T> sceneData = null)
        where T : MonoBehaviour
    {
        var gameObject = new GameObject(typeof(T).Name);
        gameObject.SetActive(false);
        var behaviour = gameObject.AddComponent<T>();
        SceneObjects.FillSerializedReferences(behaviour, depth);
        GiveBlankObjects(gameObject);
        sceneData?.Invoke(behaviour);
        gameObject.SetActive(true);
        return behaviour;
    }

    /// <summary>The battle scene's top panel (on its panel, its numbers starting at 0), which the screens find when they wake.</summary>
    private static void OpenTopPanel()
    {
        Create<TopPanelPresenter>(3, panel =>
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

    [Fact]
    public void TheRewardShowsTheBattlesLootAndSkippingItGoesOnToTheSquadResults()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account, isFighter: true).Attack = 10000))
        {
            var battle = WinCampaignBattle(session);
            OpenTopPanel();
            var screens = OpenScreens(Create<BattleEndRewardScreen>(4, GiveNumbers), Create<BattleEndSoldiersResultScreen>(4, KeepRowAsPrefab));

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
}
