using System.Reflection;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Start;
using UnityEngine;
using Xunit;

/// <summary>Jobs of the app's lifecycle and its error handling (JOBS.md §28), from the program's start.</summary>
[Collection("Game")]
public class LifecycleTests
{
    [Fact]
    public void ARequestTheServerCouldNotServeIsSentAgainWhenThePlayerRetries()
    {
        using (var session = new GameSession())
        {
            var popups = session.CommonPopups();
            NameValidatedEventArgs validated = null;
            session.Player.Name.Validated += e => validated = e;
            session.Server.UnavailableRequests = 1;

            session.Player.Name.Validate("Retried");

            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            Assert.Null(validated);
            var retry = (UIEventButton)typeof(PopupNotification).GetField("acceptButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popups.PopupCustomNotification);
            retry.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(session.RunUntil(() => validated != null));
            Assert.Equal("Retried", validated.ResultName);
        }
    }

    [Fact]
    public void ARefusedRequestShowsTheErrorPopupWhoseButtonLogsInAgain()
    {
        using (var session = new GameSession())
        {
            var popups = session.CommonPopups();
            NameValidatedEventArgs validated = null;
            session.Player.Name.Validated += e => validated = e;
            var logins = 0;
            session.Server.Logged += line => logins += line.Contains("/api/account/device/login -> 200") ? 1 : 0;
            session.Server.FailingRequests = 1;

            session.Player.Name.Validate("Refused");

            Assert.True(session.RunUntil(() => popups.PopupCustomNotification.IsActive));
            Assert.Null(validated);
            var button = (UIEventButton)typeof(PopupNotification).GetField("acceptButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popups.PopupCustomNotification);
            button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Assert.True(session.RunUntil(() => logins == 1 && session.Game.CurrentLocation is MilitaryBaseLocation, GameSession.StartTimeoutSeconds));
        }
    }
}
