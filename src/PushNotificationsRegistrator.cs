/*
 * Persistent singleton that ties the app's focus changes to the push service. On Start, and
 * whenever focus returns, it clears all notifications. When focus is lost it schedules the
 * factory's local notifications and sends receiver-state tags. The service is created lazily on
 * first access as an AndroidPushNotificationService bound to this GameObject. Scheduling needs
 * Initialize to have supplied the game first. The lowercase on… handlers each raise their matching
 * public event when invoked, then log the value.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Core.Configuration;
using Dranera.Unity.Common.Core.Logging;
using Dranera.Unity.Common.Core.Patterns;

public sealed class PushNotificationsRegistrator : PersistentGenericSingleton<PushNotificationsRegistrator>
{
    public event Action<string> RemoteNotificationsRegistered;
    
    public event Action<string> OnRegisteredForPushNotifications;
    
    public event Action<string> OnFailedToRegisterForPushNotifications;

    public event Action<string> OnPushNotificationReceived;

    private const string TEST_MODE_TAG_NAME = "IsTestMode";

    private const string LADDER_AVAILABLE_TAG_NAME = "Is Ladder Available";

    private IPushNotificationService notificationsService;

    private PushNotificationsFactory pushNotificationsFactory;

    private Game game;

    /// <summary>
    /// Set once the tag is sent, so each tag goes to the service at most once per singleton
    /// lifetime, however often focus is lost.
    /// </summary>
    private bool isLadderEnabledTagUpdated;

    private bool isTestModeTagUpdated;

    public string PushWooshHardwareId
    {
        get { return NotificationsService.PushWooshHardwareId; }
    }
    
    private void Start()
    {
        Logger.Log("Application started. Remove notifications.", "PUSH_NOTIFICATIONS", LogLevel.Debug);
        NotificationsService.CancelAndClearAllNotifications();
    }

    private void OnApplicationFocus(bool focus)
    {
        // A focus value of false is treated as the app going to the background.
        bool sentToCradle = !focus;
        if (sentToCradle)
        {
            Logger.Log("Application gone to cradle. Schedule notifications.", "PUSH_NOTIFICATIONS", LogLevel.Debug);
            ScheduleLocalNotifications();
            // Before Initialize there is no game, and no receiver state is sent.
            UpdatePushReceiverState();
        }
        else
        {
            Logger.Log("Application become active. Remove notifications.", "PUSH_NOTIFICATIONS", LogLevel.Debug);
            NotificationsService.CancelAndClearAllNotifications();
        }
    }

    public void Initialize(Game daGame)
    {
        this.game = daGame;
        // Passes the lazily created service to the factory, which reads its default sound name.
        pushNotificationsFactory = new PushNotificationsFactory(daGame, NotificationsService);
    }

    public void RegisterForRemoteNotifications()
    {
        NotificationsService.RegisterForRemoteNotifications();
        // Raises RemoteNotificationsRegistered at once with the hardware id, not with a token from
        // a later callback.
        OnRemoteNotificationsRegistered(NotificationsService.PushWooshHardwareId);
    }

    public void UnregisterForRemoteNotifications()
    {
        Logger.Log("Unregistering from push notifications", "PUSH_NOTIFICATIONS", LogLevel.Debug);
        NotificationsService.UnregisterForRemoteNotifications();
    }

    /// <summary>
    /// The first access, for example from Start, creates the service; later accesses reuse the same
    /// instance.
    /// </summary>
    private IPushNotificationService NotificationsService
    {
        get
        {
            if (notificationsService == null)
            {
                notificationsService = this.CreateNotificationsService();
            }
            return this.notificationsService;
        }
    }

    private IPushNotificationService CreateNotificationsService()
    {
        Logger.Log("Notification registrator initialized.", "PUSH_NOTIFICATIONS", LogLevel.Debug);
        return new AndroidPushNotificationService(gameObject);
    }

    private void OnRemoteNotificationsRegistered(string token)
    {
        Action<string> handler = RemoteNotificationsRegistered;
        if (handler != null)
        {
            handler(token);
        }
    }

    private void ScheduleLocalNotification(ScheduledPushNotification notification)
    {
        Logger.Log(
            string.Format("Schedule notification to fire in {0}. Message: {1}.", notification.TimeFromNow,
                notification.NotificationMessage), "PUSH_NOTIFICATIONS", LogLevel.Debug);
        NotificationsService.ScheduleLocalNotification(notification);
    }

    private void ScheduleLocalNotifications()
    {
        // The factory is null until Initialize runs, so a focus loss before that schedules
        // nothing.
        if (pushNotificationsFactory != null)
        {
            IList<ScheduledPushNotification> notications = pushNotificationsFactory.GetLocalNotifications();
            foreach (ScheduledPushNotification notication in notications)
            {
                ScheduleLocalNotification(notication);
            }
        }
    }

    /// <summary>
    /// Needs an initialized game and a logged-in player. The ladder tag is only ever sent as true.
    /// While the ladder is disabled it stays unsent, so a later focus loss tries again.
    /// </summary>
    private void UpdatePushReceiverState()
    {
        if (this.game != null && this.game.Player.IsLoggedIn)
        {
            if (!isTestModeTagUpdated)
            {
                NotificationsService.SetReceiverState(TEST_MODE_TAG_NAME, this.game.Player.IsTestMode);
                isTestModeTagUpdated = true;
            }
            if (!isLadderEnabledTagUpdated && this.game.Player.Ladder.IsLadderEnabledForPlayer)
            {
                NotificationsService.SetReceiverState(LADDER_AVAILABLE_TAG_NAME, true);
                isLadderEnabledTagUpdated = true;
            }
        }
    }

    private void onRegisteredForPushNotifications(string token)
    {
        Action<string> handler = OnRegisteredForPushNotifications;
        if (handler != null)
        {
            handler(token);
        }
        Logger.Log("PUSHWOOSH: Called event onremotenotifications registered " + token, "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }

    private void onFailedToRegisteredForPushNotifications(string error)
    {
        Action<string> handler = OnFailedToRegisterForPushNotifications;
        if (handler != null)
        {
            handler(error);
        }
        Logger.Log("PUSHWOOSH: onFailedToRegister " + error, "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }

    private void onPushNotificationsReceived(string payload)
    {
        Action<string> handler = OnPushNotificationReceived;
        if (handler != null)
        {
            handler(payload);
        }
        Logger.Log("PUSHWOOSH: onPushNotificationsReceived " + payload, "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }
}
