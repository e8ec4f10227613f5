/*
 * Shows the soldier card's popups through a popup manager built by GameSession and checks that
 * their widgets are filled from the model. Parts of a prefab that SceneObjects leaves blank are
 * built by hand through GameSession.Make, SetField and GiveObjects, then wired into the popup's
 * private fields before the popup is shown. Each popup needs one frame after it is shown before
 * its labels are read.
 */
using System.Linq;
using System.Reflection;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Start;
using UnityEngine;
using Xunit;

/// <summary>
/// Popups of the soldier's card shown through the base scene's PopupManager and filled from the model (JOBS.md 2.6, 4.1, 4.2, 5.2).
/// </summary>
[Collection("Game")]
public class ScreensTests
{
    /// <summary>
    /// These are the binding flags for the private instance fields that the tests reach by
    /// reflection.
    /// </summary>
    private const BindingFlags Fields = BindingFlags.NonPublic | BindingFlags.Instance;

    [Fact]
    public void TheExperienceExplanationShowsTheSoldiersLevel()
    {
        using (var session = new GameSession())
        {
            var description = session.OpenPopupManager<PopupDescription>();

            // The frame after showing lets the popup fill its labels before they are read.
            PopupManager.ShowSoldierExperienceDescription(7);
            EngineLoop.RunFrame();

            Assert.True(description.IsActive);
            var level = (UILabel)typeof(PopupDescription).GetField("soldierLevelLabel", Fields).GetValue(description);
            // The level label must read "7" and be visible.
            Assert.Equal("7", level.text);
            Assert.True(level.gameObject.activeSelf);
        }
    }

    [Fact]
    public void TheSkillInfoOfASoldiersSkillShowsItsLevel()
    {
        // The soldier's first skill slot gets Adrenaline with a value of 4, so the popup has a
        // skill to show.
        using (var session = new GameSession(account => GameSession.AddSoldier(account).SkillSlots[0].Entity = new SkillData { Name = SkillName.Adrenaline, Value = 4 }))
        {
            var info = session.OpenPopupManager<PopupSkillInfo>();
            // The popup's presenter with its view's own widgets, a level deeper than the manager's popups get.
            typeof(PopupSkillInfo).GetField("presenter", Fields).SetValue(info, GiveObjects(SceneObjects.Create<SkillInfoPresenter>(6)));
            // The skill is read from the model's skills collection, so it matches the slot set
            // above.
            var skill = session.Player.Army.Soldiers.First().SkillsCollection[0].Skill;

            PopupManager.ShowSkillInfo(skill);
            EngineLoop.RunFrame();

            Assert.True(info.IsActive);
            var presenter = (SkillInfoPresenter)typeof(PopupSkillInfo).GetField("presenter", Fields).GetValue(info);
            var view = (SkillInfoView)typeof(SkillInfoPresenter).GetField("view", Fields).GetValue(presenter);
            var level = (UILabel)typeof(SkillInfoView).GetField("skillLevelLabel", Fields).GetValue(view);
            // The label shows the skill's NormalizedLevel and not its raw value.
            Assert.Equal(skill.NormalizedLevel.ToString(), level.text);
            // Shown without the skills collection, the popup is display-only: no level-up button.
            Assert.False(((GameObject)typeof(SkillInfoView).GetField("instantLevelUpEnabled", Fields).GetValue(view)).activeSelf);
            Assert.False(((GameObject)typeof(SkillInfoView).GetField("instantLevelUpDisabled", Fields).GetValue(view)).activeSelf);
        }
    }

    [Fact]
    public void TheTrainingPopupOfASoldierWithAFreeTrainingShowsIt()
    {
        using (var session = new GameSession(account => GameSession.AddSoldier(account)))
        {
            var training = GiveObjects(session.OpenPopupManager<PopupTraining>());
            var soldier = session.Player.Army.Soldiers.First();
            // The points view as the popup's prefab has it: attack's and defense's views, and the points-left bar's cells.
            var plus = new[] { BaseParameter.Attack, BaseParameter.Defense }.Select(p => GameSession.Field<UIEventButton>(GameSession.Make<UISoldierParameterTrainView>(1, v => GameSession.SetField(v, "parameter", p)), "increaseButton")).ToArray();
            var points = GameSession.Make<TrainingParametersDistributionView>(0, v =>
            {
                // The points view gets both parameter views and a cell bar with a cell prefab, so
                // the points-left bar can draw.
                GameSession.SetField(v, "parameterTrainViews", plus.Select(b => b.GetComponentInParent<UISoldierParameterTrainView>()).ToArray());
                var bar = GameSession.Field<UICellProgress>(v, "trainingPointsLeftProgress").gameObject.AddComponent<UICellProgressBar>();
                GameSession.SetField(bar, "cellPrefab", new GameObject("Cell").AddComponent<UISprite>());
            });
            // The popup's distribution view is replaced with the one built by hand.
            GameSession.SetField(training, "trainingParametersDistributionView", points);
            var start = GameSession.Field<UIEventButton>(points, "startTrainingButton");

            PopupManager.ShowTrainingPopup(soldier);
            EngineLoop.RunFrame();

            // The first training's 3 points: defense +1, reset, then attack +1 +1 spends them all; so does attack
            // +1 +1 when the popup opens again.
            foreach (var button in new[] { plus[1], GameSession.Field<UIEventButton>(points, "resetTrainingOptionsButton"), plus[0], plus[0] })
            {
                GameSession.Click(button);
            }

            // Spending all of the points enables the start button.
            Assert.True(start.isEnabled);
            // Hiding the popup and showing it again checks that the points are offered afresh on
            // reopening.
            training.Hide();
            PopupManager.ShowTrainingPopup(soldier);
            EngineLoop.RunFrame();
            GameSession.Click(plus[0]);
            GameSession.Click(plus[0]);
            Assert.True(start.isEnabled);

            Assert.True(training.IsActive);
            var info = (NextSoldierTrainingInfoView)typeof(PopupTraining).GetField("nextTrainingInfoView", Fields).GetValue(training);
            var free = (UILabel)typeof(NextSoldierTrainingInfoView).GetField("freeTrainingsLabel", Fields).GetValue(info);
            // A free training shows the free-trainings label and hides the duration timer.
            Assert.True(free.gameObject.activeSelf);
            var caption = (UILabel)typeof(Popup).GetField("captionLabel", Fields).GetValue(training);
            // The caption numbers the step as NextTrainingLevel + 1.
            Assert.Equal("TRAINING STEP " + (soldier.Training.NextTrainingLevel + 1), caption.text);
            Assert.False(((GameObject)typeof(NextSoldierTrainingInfoView).GetField("durationTimer", Fields).GetValue(info)).activeSelf);
        }
    }

    /// <summary>Gives a presenter's tree the prefab's objects, which SceneObjects leaves blank.</summary>
    private static T GiveObjects<T>(T root)
        where T : MonoBehaviour
    {
        // The blank objects are filled in place, and the same root is returned for chaining.
        GameSession.GiveBlankObjects(root.gameObject);
        return root;
    }
}
