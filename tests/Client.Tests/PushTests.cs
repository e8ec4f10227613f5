/*
 * Checks push notifications from a GameSession: leaving the app schedules local reminders, and it
 * sets Pushwoosh tags. A payload the Java side sends to the registrator's object is passed to
 * OnPushNotificationReceived. Focus is lost either through SendMessage or EngineLoop, and the
 * scheduled notifications and Java calls are recorded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the push notifications (JOBS.md §26), from the program's start.</summary>
[Collection("Game")]
public class PushTests
{
    [Fact]
    public void LeavingTheAppSchedulesTheHealingAndComeBackReminders()
    {
        // A soldier wounded for one hour gives a healing reminder about an hour away.
        using (var session = new GameSession(account => GameSession.AddSoldier(account, woundedFor: TimeSpan.FromHours(1))))
        {
            // Cancelling first leaves only the reminders scheduled by leaving the app.
            EtceteraAndroid.cancelAllNotifications();

            PersistentGenericSingleton<PushNotificationsRegistrator>.Instance.gameObject.SendMessage("OnApplicationFocus", false, SendMessageOptions.RequireReceiver);

            var delays = EtceteraAndroid.ScheduledNotifications.Select(n => n.SecondsFromNow).ToList();
            // The range allows for time passed since the wound began; the come-back reminder is
            // exactly seven days away.
            Assert.Contains(delays, seconds => seconds >= 3500 && seconds <= 3600);
            Assert.Contains((long)TimeSpan.FromDays(7).TotalSeconds, delays);
        }
    }

    [Fact]
    public void LeavingTheAppTagsTheReceiverAndAReceivedPushIsPassedOn()
    {
        using (var session = new GameSession())
        {
            var registrator = PersistentGenericSingleton<PushNotificationsRegistrator>.Instance;
            string received = null;
            registrator.OnPushNotificationReceived += payload => received = payload;

            EngineLoop.SetApplicationFocus(false);
            // Pushwoosh's Java side calls its listener object by name.
            registrator.gameObject.SendMessage("onPushNotificationsReceived", "{\"title\":\"Hi\"}", SendMessageOptions.RequireReceiver);

            Assert.Contains("setIntTag(IsTestMode, 0)", AndroidJavaObject.Calls);
            // The ladder tag is set to 1 only when the ladder is enabled for the player.
            Assert.Equal(session.Player.Ladder.IsLadderEnabledForPlayer, AndroidJavaObject.Calls.Contains("setIntTag(Is Ladder Available, 1)"));
            Assert.Equal("{\"title\":\"Hi\"}", received);
        }
    }
}
