/*
 * Creates the player-level requests, grouped into regions: inbox notifications, leaderboards,
 * tutorial progress, VIP subscription, ad rewards, name validation and renaming, and resetting all
 * progress. Each method logs what it creates and builds a URL from the server address of the Game
 * the context holds at that moment. It then constructs the matching operation with the REST client
 * and failure handler held by the base component. Most requests are identified by the path alone,
 * while the two name requests also hand the name to the operation as a separate argument.
 */
using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.Operations.Inbox;
using Dranera.PocketTroopers.Communication.Operations.Leaderboards;
using Dranera.PocketTroopers.Communication.Operations.Offers.Currency;
using Dranera.PocketTroopers.Communication.Operations.Tutorial;
using Dranera.PocketTroopers.Communication.Players.Ads;
using Dranera.PocketTroopers.Communication.Players.Name;
using Dranera.PocketTroopers.Communication.Players.Offers.VipSubscription;
using Dranera.PocketTroopers.Communication.Players.Reset;
using Dranera.PocketTroopers.Communication.Players.Status;
using Dranera.PocketTroopers.Communication.Players.Streaks.Daily;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class PlayerComponent : RestComponent, IPlayerComponent
{
    public PlayerComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    /// <summary>
    /// Casts the stored handler back to the game-specific interface every operation constructor
    /// here takes; it throws InvalidCastException if the stored handler is not of that type.
    /// </summary>
    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    /// <summary>
    /// Evaluated on each access, so a change of Game in the context is seen by the next request
    /// built.
    /// </summary>
    private Game Game { get { return GameContext.Game; } }

    #region Inbox

    /// <summary>
    /// Creates an operation for collecting all inbox notifications
    /// </summary>
    public IAsyncOperation<CollectNotificationEventArgs> CollectAllInboxNotifications()
    {
        Logger.Log(string.Format("Create CollectAllInboxNotifications operation."));

        // Collects every notification in one request, so no id is formatted into the path, unlike
        // CollectInboxNotification.
        string resourceUrl = Game.ServerUrl + "/api/notifications/collectAll";
        var restOperation = new CollectAllInboxNotificationsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<CollectNotificationEventArgs> CollectInboxNotification(string notificationId)
    {
        Logger.Log(string.Format("Create CollectInboxNotification operation."));

        var resourceUrl = Game.ServerUrl + "/api/notifications/{0}/collect";
        // The notification id sits in the middle of the path, e.g. "n7" gives ServerUrl +
        // "/api/notifications/n7/collect".
        resourceUrl = string.Format(resourceUrl, notificationId);
        var restOperation = new CollectInboxNotificationOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    /// <summary>
    /// Create an operation for loading inbox messages.
    /// </summary>
    public IAsyncOperation<InboxMessagesReceivedEventArgs> GetInboxMessages()
    {
        Logger.Log(string.Format("Create GET INBOX MESSAGES operation."));

        string resourceUrl = Game.ServerUrl + "/api/notifications/inbox";
        var restOperation = new GetInboxMessagesOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    #endregion Inbox

    #region Leaderboards

    public IAsyncOperation<LeaderboardsReceivedEventArgs> GetLeaderboards()
    {
        Logger.Log(string.Format("Create GET LEADERBOARDS operation."));

        // Returns leaderboards from one fixed path; per-ladder leaderboards are fetched through
        // LadderComponent.GetLeaderboard instead.
        string resourceUrl = Game.ServerUrl + "/api/leaderboards/get";
        var restOperation = new GetLeaderboardsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    #endregion Leaderboards

    #region Tutorial

    public IAsyncOperation<EventArgs> UpdateTutorialProgress(string completedPart)
    {
        Logger.Log(string.Format("Create Update Tutorial Progress operation. Completed part is {0}", completedPart));

        string resourceUrl = Game.ServerUrl + "/api/players/tutorial/updateprogress/{0}";
        // The completed part name is placed into the path as given, so the server sees exactly the
        // string the caller passed.
        resourceUrl = string.Format(resourceUrl, completedPart);
        var restOperation = new UpdateTutorialProgressOpertion(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    #endregion Tutorial

    #region Subscription

    public IAsyncOperation<VipSubscriptionEventArgs> AddVipSubscription(string subscriptionId)
    {
        Logger.Log(string.Format("Create a network operation for activate VIP subscription with id {0}.", subscriptionId));

        // Buying lives under the shop path, while synchronizing below lives under players, though
        // both yield the same event args type.
        string resourceUrl = Game.ServerUrl + "/api/shop/buy/vipsubscription/{0}";
        resourceUrl = string.Format(resourceUrl, subscriptionId);
        var restOperation = new AddVipSubscriptionOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<VipSubscriptionEventArgs> SynchronizeVipSubscription()
    {
        Logger.Log(string.Format("Create Synchronize VIP Subscription operation."));

        // Takes no subscription id, unlike AddVipSubscription, so the URL is fixed.
        string resourceUrl = Game.ServerUrl + "/api/players/vipsubscription/synchronize";
        var restOperation = new SynchronizeVipSubscriptionOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    #endregion Subscription

    #region Ads

    public IAsyncOperation<ApplyAdRewardEventArgs> ReceiveAdsWatchingReward(AdsProviderType providerType)
    {
        Logger.Log(string.Format("Create RECEIVE ADS REWARD operation."));

        string resourceUrl = Game.ServerUrl + "/api/ads/reward/gold/{0}";
        // The provider enum is formatted as its integer value; without the cast string.Format
        // would write the member's name.
        resourceUrl = string.Format(resourceUrl, (int)providerType);
        var restOperation = new ReceiveAdsWatchingRewardOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    #endregion Ads

    #region Name

    public IAsyncOperation<ValidateNameResult> ValidateName(string name)
    {
        Logger.Log(string.Format("Create VALIDATE NAME operation. Name to check: {0}", name));

        string resourceUrl = Game.ServerUrl + "/api/players/validatename";
        resourceUrl = string.Format(resourceUrl, name);
        // The name is handed to the operation as its own argument alongside the URL.
        var restOperation = new ValidateNameOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, name);
        return restOperation;
    }

    public IAsyncOperation<PlayerNameChangedEventArgs> ChangeName(string name)
    {
        Logger.Log(string.Format("Create CHANGE NAME operation. New name: {0}", name));

        string resourceUrl = Game.ServerUrl + "/api/players/rename";
        resourceUrl = string.Format(resourceUrl, name);
        // The new name is likewise handed to the operation as a separate argument.
        var restOperation = new ChangeNameOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl, name);
        return restOperation;
    }

    #endregion Name

    #region Reset progress

    public IAsyncOperation<EventArgs> ResetGameProgress()
    {
        Logger.Log(string.Format("Create RESET GAME PROGRESS operation."));

        // Takes no parameters, so the whole reset is a single request to a fixed path.
        var resourceUrl = Game.ServerUrl + "/api/players/reset";
        var restOperation = new ResetGameProgressOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    #endregion Reset progress
}
