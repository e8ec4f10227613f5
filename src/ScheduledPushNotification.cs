/*
 * Adds a settable delay from now to PushNotification. The base constructor receives the local flag
 * and the sound name in the opposite order from this constructor's parameters.
 */
using System;

public class ScheduledPushNotification : PushNotification
{
    public ScheduledPushNotification(string message, int iconBageNumber, string soundName, bool isLocal,
                                     TimeSpan timeFromNow)
            : base(message, iconBageNumber, isLocal, soundName)
    {
        TimeFromNow = timeFromNow;
    }

    public TimeSpan TimeFromNow { get; set; }
}
