/*
 * Drives reward paths end to end through GameSession. Each test seeds the server's account in the
 * session's setup callback, acts on a client controller or model, then polls with RunUntil until
 * the client's Player or the server's Account shows the result. Rewarded videos and store payments
 * are scripted through Fyber and GoogleIAB calls before the session starts, so the order of those
 * calls decides what the client finds.
 */
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using FyberPlugin;
using GameServer;
using Xunit;

/// <summary>
/// Rewards that reach the player outside a purchase or a battle's end (JOBS.md 5.6, 9.6, 10.3, 17.4), from the program's start.
/// </summary>
[Collection("Game")]
public class RewardsTests
{
    /// <summary>The program's start with one soldier, whose skill is broken, and rewarded videos made available, each watched to its end or not.</summary>
    private static GameSession StartWithABrokenSkill(params bool[] videosWatchedToEnd)
    {
        // The video queue is cleared first so that only the videos queued below, in this order,
        // are available to the shared video controller.
        Fyber.StandInClearVideos();
        return new GameSession(account =>
        {
            // Slot 0 holds the broken skill that ShowRepairVideo later passes to the controller as
            // soldier.SkillsCollection[0].
            GameSession.AddSoldier(account).SkillSlots[0].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 1, IsBroken = true };
            foreach (var watchedToEnd in videosWatchedToEnd)
            {
                // Each flag queues one video, so (false, true) gives a first video closed early
                // and a second one watched to its end.
                Fyber.StandInMakeVideoAvailable(watchedToEnd);
            }
        });
    }

    /// <summary>Shows the preloaded repair video for the soldier's broken skill, once it is available.</summary>
    private static void ShowRepairVideo(GameSession session, Soldier soldier)
    {
        // The controller is a persistent singleton, so its state outlives a single test.
        var videos = LazyPersistentSingleton<RewardedVideoController>.Instance;
        Assert.True(session.RunUntil(() => videos.IsAdRepairAvailable));
        videos.ShowRepairVideo(new[] { new BrokenSkill(soldier.Id, soldier.SkillsCollection[0].Skill) });
    }

    [Fact]
    public void AWatchedVideoRepairsABrokenSkillForFree()
    {
        using (var session = StartWithABrokenSkill(true))
        {
            var soldier = session.Player.Army.Soldiers.Single();
            // Skill points are snapshotted here so the end can check that the repair cost nothing.
            var skillPoints = session.Player.Resources.SkillPoints;

            ShowRepairVideo(session, soldier);

            // The server's copy is checked first, then the client's model, because the repair
            // reaches them at different times.
            Assert.True(session.RunUntil(() => !session.Account.Player.Army.Soldiers[0].SkillSlots[0].Entity.IsBroken));
            Assert.True(session.RunUntil(() => !soldier.SkillsCollection[0].Skill.IsBroken));
            Assert.Equal(skillPoints, session.Player.Resources.SkillPoints);
        }
    }

    [Fact]
    public void ARepairVideoClosedEarlyIsFollowedByAFreshOne()
    {
        // The first video is closed early, leaving the second one to be preloaded as the next
        // repair offer.
        using (var session = StartWithABrokenSkill(false, true))
        {
            var soldier = session.Player.Army.Soldiers.Single();

            ShowRepairVideo(session, soldier);

            Assert.True(session.RunUntil(() => LazyPersistentSingleton<RewardedVideoController>.Instance.IsAdRepairAvailable));
            // The early close leaves the skill broken even though a new repair video is offered.
            Assert.True(soldier.SkillsCollection[0].Skill.IsBroken);
        }
    }

    [Fact]
    public void APurchasePaidBeforeTheLoginIsConfirmedAfterIt()
    {
        GoogleIAB.StandInReset();
        GoogleIAB.StandInAddProduct(new GoogleSkuInfo { productId = "somecoins", title = "Some coins", price = "$0.99", priceCurrencyCode = "USD", priceAmountMicros = 990000 });
        using (var session = new GameSession(account =>
        {
            // The store took the payment, but the game closed before the server confirmed it.
            GoogleIAB.init(string.Empty);
            // The payment is made inside the setup callback, before the session logs in, so the
            // client must find and confirm it after the login.
            GoogleIAB.StandInPayNextPurchase("somecoins");
            GoogleIAB.purchaseProduct("somecoins");
        }))
        {
            Assert.True(session.RunUntil(() => session.Game.Shop.ArePurchasesInitialized));
            // An IAPCount of 1 shows the server counted the late purchase exactly once.
            Assert.Equal(1, session.Account.Player.IAPCount);
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == NewAccount.StartMoney.Real + 100));
        }
    }

    [Fact]
    public void AVipSubscriptionWonInABattleIsAppliedOnTheBase()
    {
        using (var session = new GameSession(account =>
        {
            // The huge attack and health make the single wave a sure win.
            var fighter = GameSession.AddSoldier(account, isFighter: true);
            fighter.Attack = 100000;
            fighter.HealthPoints = 100000;
        }))
        {
            session.Player.Campaign.InitiateBattle();
            // The battle is built asynchronously, so the test waits for the squad preparation
            // before editing the server's battle state.
            Assert.True(session.RunUntil(() => (session.Game.CurrentLocation as BattleLocation)?.Battle?.BattleSquadPreparation != null));
            var battle = ((BattleLocation)session.Game.CurrentLocation).Battle;
            session.Account.Player.BattlePreparingState.WavesCount = 1;
            // The server's pending reward is set to a VIP subscription just before the wave is
            // fought.
            session.Account.Player.BattlePreparingState.CurrentReward.VipSubscriptionId = "VipSubscription1";

            battle.ContinueBattle();

            var rewards = session.Game.BattleVipRewardStorage;
            Assert.True(session.RunUntil(() => rewards.HasVipSubscriptionReward));
            // The won subscription waits in BattleVipRewardStorage and only Apply turns it on.
            Assert.False(session.Player.VipSubscription.IsActive);
            rewards.Apply();
            Assert.True(session.Player.VipSubscription.IsActive);
            Assert.False(rewards.HasVipSubscriptionReward);
        }
    }

    [Fact]
    public void TheVipCampaignsAutoCollectedRewardIsToldInTheInboxAndLeavesIt()
    {
        using (var session = new GameSession(account => SocialAccount.Of(account).Notifications.Add(new VipCampaignAutoCollectedRewardNotificationDTO { Id = "v1" })))
        {
            var inbox = session.Player.Inbox;
            inbox.LoadMessages();
            Assert.True(session.RunUntil(() => inbox.Messages.Count == 1));
            var message = Assert.IsType<VipCampaignAutoCollectedRewardMessage>(inbox.Messages[0]);
            Assert.False(string.IsNullOrEmpty(message.Text));

            // ApplyAction removes the message from the client's inbox at once, while the server's
            // notification list empties only later, hence the RunUntil.
            message.ApplyAction();

            Assert.Empty(inbox.Messages);
            Assert.True(session.RunUntil(() => SocialAccount.Of(session.Account).Notifications.Count == 0));
        }
    }
}
