/*
 * Drives two cutscene replay entry points through their private members by reflection. Each test
 * opens the option popup through the session's popup manager and triggers a replay, either by
 * calling the campaign view's story-button handler or by clicking the VIP stage view's replay
 * button. It then confirms with the popup's first option and runs the session until the matching
 * cutscene scene is active. TapFirstOption waits for the popup to become active before reaching
 * for its button, so it is called only after the replay request.
 */
using System.Reflection;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Replaying story cutscenes from the campaign map and the VIP campaign's stage (JOBS.md §12.3, §17.6), from the program's start.</summary>
[Collection("Game")]
public class CutsceneReplayTests
{
    /// <summary>
    /// Every member reached by reflection here is a private instance field or method; looking them
    /// up with other flags would find nothing.
    /// </summary>
    private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>Taps the popup's first option (yes).</summary>
    private static void TapFirstOption(GameSession session, PopupOptionSelection popup)
    {
        Assert.True(session.RunUntil(() => popup.IsActive));
        var option = (PopupOptionView)typeof(PopupOptionSelection).GetField("option1View", Private).GetValue(popup);
        var button = (Component)typeof(PopupOptionView).GetField("button", Private).GetValue(option);
        // SendMessage with DontRequireReceiver calls OnClick on any component of the button's
        // object that has it, and raises no error if none does.
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    [Fact]
    public void TheCampaignMapsFirstStoryButtonReplaysTheOpeningCutscene()
    {
        using (var session = new GameSession())
        {
            var popup = session.OpenPopupManager<PopupOptionSelection>();
            var presenter = SceneObjects.Create<CampaignPresenter>();
            // The presenter builds its view; the test takes that same instance so that the handler
            // runs on the view the presenter wired.
            var view = (CampaignView)typeof(CampaignPresenter).GetField("view", Private).GetValue(presenter);

            // The map's first story button (StoryCutsceneReplayButton) reports its mission index to the view.
            typeof(CampaignView).GetMethod("StoryButton_Clicked", Private).Invoke(view, new object[] { 0 });
            TapFirstOption(session, popup);

            // The message reports the active scene's name, so a failed wait shows where the flow
            // ended up.
            Assert.True(session.RunUntil(() => SceneManager.GetActiveScene().name == Scene.CutsceneOpening.ToString()), "The scene is " + SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void TheVipStagesReplayButtonShowsTheCheRevealCutscene()
    {
        using (var session = new GameSession())
        {
            var popup = session.OpenPopupManager<PopupOptionSelection>();
            var stageView = SceneObjects.Create<VipCampaignStageView>();
            var replayButton = (Component)typeof(VipCampaignStageView).GetField("replayVideoButton", Private).GetValue(stageView);

            replayButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            TapFirstOption(session, popup);

            Assert.True(session.RunUntil(() => SceneManager.GetActiveScene().name == Scene.CutsceneCheReveal.ToString()), "The scene is " + SceneManager.GetActiveScene().name);
        }
    }
}
