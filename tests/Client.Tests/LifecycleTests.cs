using System.Reflection;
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
            var popups = Object.FindObjectOfType<CommonPopupManager>() ?? SceneObjects.Create<CommonPopupManager>();
            // The scene's data gives the popup its view object; SceneObjects fills only components.
            var view = typeof(Popup).GetField("view", BindingFlags.NonPublic | BindingFlags.Instance);
            view.SetValue(popups.PopupCustomNotification, view.GetValue(popups.PopupCustomNotification) ?? popups.PopupCustomNotification.gameObject);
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
}
