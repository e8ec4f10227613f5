using System.Reflection;
using Dranera.PocketTroopers;
using Start;
using UnityEngine;
using Xunit;

/// <summary>
/// Popups of the soldier's card shown through the base scene's PopupManager and filled from the model (JOBS.md 2.6, 5.2).
/// </summary>
[Collection("Game")]
public class ScreensTests
{
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void TheExperienceExplanationShowsTheSoldiersLevel()
    {
        using (var session = new GameSession())
        {
            var description = session.OpenPopupManager<PopupDescription>();

            PopupManager.ShowSoldierExperienceDescription(7);
            EngineLoop.RunFrame();

            Assert.True(description.IsActive);
            var level = (UILabel)typeof(PopupDescription).GetField("soldierLevelLabel", Fields).GetValue(description);
            Assert.Equal("7", level.text);
            Assert.True(level.gameObject.activeSelf);
        }
    }
}
