using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using GameServer;
using Xunit;

/// <summary>Jobs of the inbox (JOBS.md §22), from the program's start.</summary>
[Collection("Game")]
public class InboxTests
{
    /// <summary>
    /// A reward of gold only: the Money's second argument is zero, and the tests read the gold as
    /// Money.Real.
    /// </summary>
    private static LadderResultNotificationDTO LadderResult(string id, int gold)
    {
        return new LadderResultNotificationDTO { Id = id, LadderName = "ladder", LadderReward = new PlayerReward { Money = new Money(gold, 0) } };
    }

    [Fact]
    public void CollectingAMessageCreditsItsRewardAndLeavesTheInbox()
    {
        using (var session = new GameSession(account => SocialAccount.Of(account).Notifications.Add(LadderResult("n1", 7))))
        {
            var inbox = session.Player.Inbox;
            // The new-message count is already known from the login, before any message is loaded.
            Assert.Equal(1, inbox.NewMessagesCount);
            inbox.LoadMessages();
            Assert.True(session.RunUntil(() => inbox.Messages.Count == 1));
            var message = Assert.IsType<LadderResultInboxMessage>(inbox.Messages[0]);
            var gold = session.Player.Resources.Money.Real;

            message.ApplyAction();

            // The message leaves the client's list and count at once, with no frames run, while
            // the gold comes only with the server's reply; hence the wait: 7 added to the starting
            // gold.
            Assert.Empty(inbox.Messages);
            Assert.Equal(0, inbox.NewMessagesCount);
            Assert.True(session.RunUntil(() => session.Player.Resources.Money.Real == gold + 7));
            // No wait is needed here, since the money wait above already saw the server's reply.
            Assert.Empty(SocialAccount.Of(session.Account).Notifications);
        }
    }

    [Fact]
    public void ATextMessageIsReadInThePlayersLanguage()
    {
        // Only the entry under the client's current language, with English when none is set,
        // should be read; the German one must be passed over.
        var text = new TextNotificationDTO { Id = "t1", LocalizedText = new Dictionary<string, string> { { "German", "Hallo" }, { I2.Loc.LocalizationManager.CurrentLanguage ?? "English", "Hello" } } };
        using (var session = new GameSession(account => SocialAccount.Of(account).Notifications.Add(text)))
        {
            var inbox = session.Player.Inbox;
            inbox.LoadMessages();
            Assert.True(session.RunUntil(() => inbox.Messages.Count == 1));

            Assert.Equal("Hello", Assert.IsType<TextMessage>(inbox.Messages.Single()).Text);
        }
    }

    [Fact]
    public void CollectingAllCreditsEveryReward()
    {
        using (var session = new GameSession(account =>
        {
            SocialAccount.Of(account).Notifications.Add(LadderResult("n1", 3));
            SocialAccount.Of(account).Notifications.Add(LadderResult("n2", 4));
        }))
        {
            var gold = session.Player.Resources.Money.Real;
            CollectNotificationEventArgs collected = null;
            var operation = session.Game.ComponentContainer.GetComponent<IPlayerComponent>().CollectAllInboxNotifications();
            // The handler is attached before Send so that the reply cannot come before it.
            operation.Succeeded += e => collected = e;
            operation.Send();

            Assert.True(session.RunUntil(() => collected != null));
            // Collected.Money is the new balance: the starting gold plus 3 and 4.
            Assert.Equal(gold + 7, collected.Money.Real);
        }
    }

    [Fact]
    public void ANewlyUnlockedVipStageIsAnnouncedAndIsTheChainsCurrentStage()
    {
        var next = MissionRoutes.Config.VipCampaigns[0].Stages[1];
        using (var session = new GameSession(account =>
        {
            // The seed completes the first stage's missions and gives the second stage its
            // configured missions, so that the second stage is the chain's current stage.
            account.Player.CampaignProgress.MissionId = "CampaignMission_Campaign1A_Mission11_21";
            MissionRoutes.OpenVipCampaigns(account.Player.VipCampaignProgress);
            var stages = account.Player.VipCampaignProgress.VipCampaigns[0].Stages;
            stages[0].Missions.ForEach(m => m.IsCompleted = true);
            stages[1].Missions = next.MissionIds.Select(id => new VipCampaignMissionDTO { Id = id }).ToList();
            SocialAccount.Of(account).Notifications.Add(new VipCampaignStageUnlockedNotificationDTO { Id = "v1" });
        }))
        {
            var inbox = session.Player.Inbox;
            inbox.LoadMessages();
            Assert.True(session.RunUntil(() => inbox.Messages.Count == 1));
            var message = Assert.IsType<VipCampaignStageUnlockedMessage>(inbox.Messages[0]);

            // The stage the message's popup shows.
            var stage = session.Player.VipCampaignChain.CurrentStage;
            Assert.Equal(next.Id, stage.Id);
            Assert.True(stage.IsActivated);

            message.ApplyAction();

            Assert.Empty(inbox.Messages);
            // The server's removal is awaited here, because nothing before it waits for the reply
            // to ApplyAction.
            Assert.True(session.RunUntil(() => !SocialAccount.Of(session.Account).Notifications.Any()));
        }
    }
}
