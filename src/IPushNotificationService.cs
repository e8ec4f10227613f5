/*
 * Schedules local notifications, registers or unregisters for remote ones, and exposes the device
 * push token. DeviceTokenReceived reports the token as a string. SetReceiverState stores a boolean
 * flag under a string key.
 */
using System;
using UnityEngine;

public interface IPushNotificationService
{
    event Action<string> DeviceTokenReceived;

    string DefaultSoundName { get; }

    string DevicePushToken { get; }

    string PushWooshHardwareId { get; }

    void ScheduleLocalNotification(ScheduledPushNotification notification);

    void RegisterForRemoteNotifications();

    void UnregisterForRemoteNotifications();

    void CancelAndClearAllNotifications();

    void SetReceiverState(string key, bool value);
}
