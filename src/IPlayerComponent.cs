/*
 * Asynchronous player profile requests, each returning an IAsyncOperation with its own result
 * type. They cover leaderboards, inbox messages and collecting their notifications, tutorial
 * progress, VIP subscription, ad rewards, checking and changing the player name, and resetting
 * progress.
 */
using Dranera.Unity.DependencyInjection;
using Dranera.Unity.Common.Networking;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers.Common;


public interface IPlayerComponent
{
    IAsyncOperation<LeaderboardsReceivedEventArgs> GetLeaderboards();
    IAsyncOperation<InboxMessagesReceivedEventArgs> GetInboxMessages();

    IAsyncOperation<System.EventArgs> UpdateTutorialProgress(string completedPart);

    IAsyncOperation<CollectNotificationEventArgs> CollectInboxNotification(string notificationId);

    IAsyncOperation<CollectNotificationEventArgs> CollectAllInboxNotifications();

    IAsyncOperation<VipSubscriptionEventArgs> AddVipSubscription(string subscriptionId);

    IAsyncOperation<VipSubscriptionEventArgs> SynchronizeVipSubscription();

    IAsyncOperation<ApplyAdRewardEventArgs> ReceiveAdsWatchingReward(AdsProviderType providerType);

    /// <summary>
    /// Returns a validation result rather than event data, so a name can be checked before
    /// ChangeName is called.
    /// </summary>
    IAsyncOperation<ValidateNameResult> ValidateName(string name);

    IAsyncOperation<PlayerNameChangedEventArgs> ChangeName(string name);

    IAsyncOperation<System.EventArgs> ResetGameProgress();
}
