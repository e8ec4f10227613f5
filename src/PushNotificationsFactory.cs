/*
 * Builds the list of local push notifications that the registrator schedules when the app loses
 * focus. It reads timers and state from the player's ladder, army and VIP campaign chain and from
 * the shop. GetLocalNotifications always adds one comeback reminder first. For a logged-in player
 * only, it then appends ladder, soldier, VIP stage and chest reminders in a fixed order. Each
 * notification gets a localized text from the Notifications table, badge 0, the service's default
 * sound, the local flag set, and a delay from now. Comeback and ladder texts are picked at random
 * among five key variants.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core.Logging;

public sealed class PushNotificationsFactory
{
    /// <summary>
    /// Five interchangeable keys. Random.Range with int arguments excludes the upper bound, so
    /// Length 5 yields an index from 0 to 4.
    /// </summary>
    private static readonly string[] comebackNotificationKeys =
        new string[]
        {
            "ReturnToGameNotification", "ReturnToGameNotification2", "ReturnToGameNotification3",
            "ReturnToGameNotification4", "ReturnToGameNotification5"
        };
    
    /// <summary>
    /// Ladder-end variants; each text is formatted with the opponent's name as {0}.
    /// </summary>
    private static readonly string[] ladderIsAboutToFinishKeys =
        new string[] 
        {
            "LadderIsAboutToFinish", "LadderIsAboutToFinish2", "LadderIsAboutToFinish3",
            "LadderIsAboutToFinish4", "LadderIsAboutToFinish5" 
        };

    /// <summary>
    /// One-day warning variants, also formatted with the opponent's name as {0}.
    /// </summary>
    private static readonly string[] oneDayBeforeLadderEndsKeys =
        new string[] 
        { 
            "OneDayBeforeLadderEnds", "OneDayBeforeLadderEnds2", "OneDayBeforeLadderEnds3",
            "OneDayBeforeLadderEnds4", "OneDayBeforeLadderEnds5"
        };

    /// <summary>
    /// Read through the properties below on each call, so every build sees the player's current
    /// ladder, army and VIP chain rather than a snapshot.
    /// </summary>
    private readonly Game game;

    /// <summary>
    /// Only DefaultSoundName is read here; the registrator does the actual scheduling.
    /// </summary>
    private readonly IPushNotificationService notificationsService;

    public PushNotificationsFactory(Game game, IPushNotificationService service)
    {
        this.game = game;
        this.notificationsService = service;
    }

    private Ladder Ladder
    {
        get { return game.Player.Ladder; }
    }

    private Army Army
    {
        get { return game.Player.Army; }
    }

    private VipCampaignChain VipCampaignChain
    {
        get { return game.Player.VipCampaignChain; }
    }

    /// <summary>
    /// Returns a fresh list on each call. It is never empty, since the comeback reminder is added
    /// even for a logged-out player.
    /// </summary>
    public IList<ScheduledPushNotification> GetLocalNotifications()
    {
        var notifications = new List<ScheduledPushNotification>();
        notifications.Add(GetReturnToGameNotification());

        if (game.Player.IsLoggedIn)
        {
            var authorizedNotifications = GetAuthorizedNotifications();
            notifications.AddRange(authorizedNotifications);
        }
        return notifications;
    }

    /// <summary>
    /// Translates the opponent's key from the Ladder table, then inserts the name into a randomly
    /// chosen ladder-end text.
    /// </summary>
    private static string GetLadderIsAboutToFinishMessage(string missionOpponentNameKey)
    {
        string opponentName = Loc.GetTranslation("Ladder", missionOpponentNameKey);
        int randomKeyIndex = UnityEngine.Random.Range(0, ladderIsAboutToFinishKeys.Length);
        string message = string.Format(Loc.GetTranslation("Notifications", ladderIsAboutToFinishKeys[randomKeyIndex]),
                                       opponentName);
        return message;
    }

    private static string GetOneDayBeforeLadderEndsMessage(string missionOpponentNameKey)
    {
        string opponentName = Loc.GetTranslation("Ladder", missionOpponentNameKey);
        int randomKeyIndex = UnityEngine.Random.Range(0, oneDayBeforeLadderEndsKeys.Length);
        string message = string.Format(Loc.GetTranslation("Notifications", oneDayBeforeLadderEndsKeys[randomKeyIndex]),
            opponentName);
        return message;
    }

    /// <summary>
    /// Inserts chestProduct.Name into the ChestBecomeFree text as it is, with no translation lookup
    /// for the name.
    /// </summary>
    private static string CreateChestBecomeFreeMessage(TimerChestProduct chestProduct)
    {
        string message = Loc.GetTranslation("Notifications", "ChestBecomeFree");
        return string.Format(message, chestProduct.Name);
    }

    /// <summary>
    /// Same pattern as above, using the StarChestsPackBecomeAvailable text.
    /// </summary>
    private static string CreateChestBecomeAvailableMessage(TimerChestProduct chestProduct)
    {
        string message = Loc.GetTranslation("Notifications", "StarChestsPackBecomeAvailable");
        return string.Format(message, chestProduct.Name);
    }

    private ScheduledPushNotification GetReturnToGameNotification()
    {
        int index = UnityEngine.Random.Range(0, comebackNotificationKeys.Length);
        string notificationText = Loc.GetTranslation("Notifications", comebackNotificationKeys[index]);
        string soundName = notificationsService.DefaultSoundName;
        // Fires seven days after scheduling. The registrator clears all notifications when focus
        // returns, so this one shows only if the player stays away that long.
        var notification = new ScheduledPushNotification(notificationText, 0, soundName, true, TimeSpan.FromDays(7));
        return notification;
    }

    /// <summary>
    /// The order of the AddRange calls sets the order in the result: ten-minute ladder warnings,
    /// one-day warnings, soldiers, VIP stage, then chests.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> GetAuthorizedNotifications()
    {
        var notifications = new List<ScheduledPushNotification>();
        notifications.AddRange(GetLadderIsAboutToFinishNotifications());
        notifications.AddRange(GetOneDayBeforeLadderEndsNotifications());
        notifications.AddRange(GetSoldersAreReadyNotifications());
        notifications.AddRange(GetVipCampaignNotifications());
        notifications.AddRange(GetChestProductsNotifications());
        return notifications;
    }

    /// <summary>
    /// Adds one notification per ladder opponent that has more than ten minutes left, timed to fire
    /// ten minutes before the end. For example, 2 hours remaining gives a delay of 1 hour 50
    /// minutes. With 8 minutes remaining the span is negative, so that opponent is skipped.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> GetLadderIsAboutToFinishNotifications()
    {
        var notifications = new List<ScheduledPushNotification>(2);
        IList<LadderOpponent> ladders = Ladder.GetLadders();
        foreach (LadderOpponent ladder in ladders)
        {
            TimeSpan notificationTimeFromNow = ladder.TimeRemaining - TimeSpan.FromMinutes(10.0d);
            if (notificationTimeFromNow > TimeSpan.Zero)
            {
                string notificationMessage = GetLadderIsAboutToFinishMessage(ladder.NameLocalizationKey);
                var notification = new ScheduledPushNotification(notificationMessage, 0, notificationsService.DefaultSoundName, true, notificationTimeFromNow);
                notifications.Add(notification);
            }
        }
        return notifications;
    }

    /// <summary>
    /// Same scan with a one-day lead. With 30 hours left it fires in 6 hours; with 20 hours left it
    /// adds nothing. An opponent with more than a day left therefore gets both this warning and the
    /// ten-minute one.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> GetOneDayBeforeLadderEndsNotifications()
    {
        var notifications = new List<ScheduledPushNotification>(1);
        IList<LadderOpponent> ladders = Ladder.GetLadders();
        foreach (LadderOpponent ladderOpponent in ladders)
        {
            TimeSpan notificationTimeFromNow = ladderOpponent.TimeRemaining - TimeSpan.FromDays(1.0d);
            if (notificationTimeFromNow > TimeSpan.Zero)
            {
                ScheduledPushNotification notification =
                    CreateOneDayBeforeLadderEndsNotification(ladderOpponent, notificationTimeFromNow);
                notifications.Add(notification);
            }
        }
        return notifications;
    }

    private ScheduledPushNotification CreateOneDayBeforeLadderEndsNotification(LadderOpponent ladderOpponent,
                                                                                TimeSpan time)
    {
        string message = GetOneDayBeforeLadderEndsMessage(ladderOpponent.NameLocalizationKey);
        var notification = new ScheduledPushNotification(message, 0, notificationsService.DefaultSoundName, true, time);
        return notification;
    }

    /// <summary>
    /// Adds at most two notifications, one for healing soldiers and one for training soldiers. Each
    /// is timed to when the slowest soldier in its group finishes. The Count checks matter because
    /// Max throws on an empty sequence.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> GetSoldersAreReadyNotifications()
    {
        var notifications = new List<ScheduledPushNotification>(2);
        List<Soldier> healingSoldiers = Army.GetSoldiers(soldier => soldier.State == SoldierState.Healing);
        List<Soldier> trainingSoldiers = Army.GetSoldiers(soldier => soldier.State == SoldierState.Training);
        if (healingSoldiers.Count > 0)
        {
            ScheduledPushNotification notification = CreateSoldierHieledNotification(healingSoldiers);
            notifications.Add(notification);
        }
        if (trainingSoldiers.Count > 0)
        {
            ScheduledPushNotification notification = CreateSoldierTrainingFinishedNotification(trainingSoldiers);
            notifications.Add(notification);
        }
        return notifications;
    }

    private ScheduledPushNotification CreateSoldierHieledNotification(IList<Soldier> healingSoldiers)
    {
        // Takes the latest wound end in the group. For example, wounds with 5 and 40 minutes left
        // give a delay of 40 minutes.
        TimeSpan maxWoundTime = healingSoldiers.Max(soldier => soldier.Wound.TimeRemaining);
        string message = Loc.GetTranslation("Notifications", "AllSoldiersAreHealed");
        var notification = new ScheduledPushNotification(message, 0, notificationsService.DefaultSoundName, true, maxWoundTime);
        return notification;
    }

    private ScheduledPushNotification CreateSoldierTrainingFinishedNotification(IList<Soldier> trainingSoldiers)
    {
        // Takes the longest remaining training time, so the notification fires only once every
        // soldier in training is done.
        TimeSpan maxTrainingTime = trainingSoldiers.Max(soldier => soldier.Training.TimeRemaining);
        string message = Loc.GetTranslation("Notifications", "AllSoldiersAreTrained");
        var notification = new ScheduledPushNotification(message, 0, notificationsService.DefaultSoundName, true, maxTrainingTime);
        return notification;
    }

    /// <summary>
    /// Yields zero or one notification. An uninitialized chain and a null from the builder both
    /// produce an empty array.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> GetVipCampaignNotifications()
    {
        if (VipCampaignChain.IsInitialized)
        {
            ScheduledPushNotification notification = CreateNewVipCampaignStageAvailableNotification();
            if (notification != null)
            {
                return new[] { notification };
            }
        }
        return new ScheduledPushNotification[0];
    }

    /// <summary>
    /// Applies only when the current stage is completed. It fires at the next UTC midnight by
    /// server time, found by taking tomorrow's date with the time of day dropped. At 21:30 UTC the
    /// delay is 2 hours 30 minutes. Returns null otherwise.
    /// </summary>
    private ScheduledPushNotification CreateNewVipCampaignStageAvailableNotification()
    {
        if (VipCampaignChain.CurrentStage.IsCompleted)
        {
            DateTime tommorow = ServerTime.UtcNow.AddDays(1.0d);
            var notificationFireTime = new DateTime(tommorow.Year, tommorow.Month, tommorow.Day);
            TimeSpan time = notificationFireTime - ServerTime.UtcNow;
            if (time > TimeSpan.Zero)
            {
                string message = Loc.GetTranslation("Notifications", "NewStageAvailableNotification");
                return new ScheduledPushNotification(message, 0, notificationsService.DefaultSoundName, true, time);
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps shop products that are ChestProduct, then passes on only the timer-based ones. The
    /// Cast cannot fail because the predicate already kept only ChestProduct items.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> GetChestProductsNotifications()
    {
        var notifications = new List<ScheduledPushNotification>(2);
        IEnumerable<ChestProduct> chestProducts =
            game.Shop.GetShopProducts(product => product is ChestProduct).Cast<ChestProduct>();
        IEnumerable<ScheduledPushNotification> chestNotifications =
            CreateTimerChestProductNotifications(chestProducts.OfType<TimerChestProduct>());
        notifications.AddRange(chestNotifications);
        return notifications;
    }

    /// <summary>
    /// For each timer chest with time left, LimitedFreeChestProduct gets the become-free text and
    /// LimitedPaidChestProduct the become-available text, both firing when the timer ends. Any
    /// other timer chest type, or one at zero, adds nothing.
    /// </summary>
    private IEnumerable<ScheduledPushNotification> CreateTimerChestProductNotifications(
        IEnumerable<TimerChestProduct> chestProducts)
    {
        var notifications = new List<ScheduledPushNotification>(2);
        foreach (TimerChestProduct chestProduct in chestProducts)
        {
            TimeSpan time = chestProduct.Timer.TimeRemaining;
            if (time > TimeSpan.Zero)
            {
                if (chestProduct is LimitedFreeChestProduct)
                {
                    string message = CreateChestBecomeFreeMessage(chestProduct);
                    notifications.Add(new ScheduledPushNotification(message, 0, notificationsService.DefaultSoundName, true, time));
                }
                else if (chestProduct is LimitedPaidChestProduct)
                {
                    string message = CreateChestBecomeAvailableMessage(chestProduct);
                    notifications.Add(new ScheduledPushNotification(message, 0, notificationsService.DefaultSoundName, true, time));
                }
            }
        }
        return notifications;
    }
}
