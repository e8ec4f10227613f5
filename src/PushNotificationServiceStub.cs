/*
 * Implements IPushNotificationService by doing nothing except writing Debug log lines under
 * PUSH_NOTIFICATIONS. Every scheduling, registration and receiver-state call is only logged. The
 * push token and hardware id read as null, and the default sound reads as empty.
 * DeviceTokenReceived is never raised inside this class.
 */
using System;

using Dranera.Unity.Common.Core.Logging;

public sealed class PushNotificationServiceStub : IPushNotificationService
{
    public event Action<string> DeviceTokenReceived;

    public string DefaultSoundName
    {
        // Empty rather than null; the factory copies this value into every notification it builds.
        get { return string.Empty; }
    }

    public string DevicePushToken
    {
        get { return null; }
    }

    public string PushWooshHardwareId
    {
        get { return null; }
    }
    
    public void ScheduleLocalNotification(ScheduledPushNotification notification)
    {
        // Reads NotificationMessage, so a null notification throws here instead of being logged.
        Logger.Log(string.Format("Called stub method ScheduleLocalNotification with notification '{0}'", notification.NotificationMessage), "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }

    public void RegisterForRemoteNotifications()
    {
        Logger.Log("Called stub method RegisterForRemoteNotifications", "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }

    public void UnregisterForRemoteNotifications()
    {
        Logger.Log("Called stub method UnRegisterForRemoteNotifications", "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }

    public void CancelAndClearAllNotifications()
    {
        Logger.Log("Called stub method CancelAndClearAllNotifications", "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }

    public void SetReceiverState(string key, bool value)
    {
        // Logs the key and the value only; no state is kept, so nothing can be read back later.
        Logger.Log(string.Format("Called stub method SetReceiverState with key: {0} and value {1}", key, value), "PUSH_NOTIFICATIONS", LogLevel.Debug);
    }
}
