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
        using (var session = new GameSession(account => GameSession.AddSoldier(account, woundedFor: TimeSpan.FromHours(1))))
        {
            EtceteraAndroid.cancelAllNotifications();

            PersistentGenericSingleton<PushNotificationsRegistrator>.Instance.gameObject.SendMessage("OnApplicationFocus", false, SendMessageOptions.RequireReceiver);

            var delays = EtceteraAndroid.ScheduledNotifications.Select(n => n.SecondsFromNow).ToList();
            Assert.Contains(delays, seconds => seconds >= 3500 && seconds <= 3600);
            Assert.Contains((long)TimeSpan.FromDays(7).TotalSeconds, delays);
        }
    }
}
