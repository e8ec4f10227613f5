/*
 * Plays scripted story chapters, such as the game opening and campaign cutscenes, as sequences of
 * tutorial parts. Each Show method builds a chapter from one of the two factories created in
 * Awake, stops the running chapter and starts the new one. Starting a chapter means creating a new
 * TutorialPartsManager and a per-frame coroutine that starts the next part whenever the manager is
 * idle. The manager and coroutine are single shared fields, so only one chapter is tracked at a
 * time. Completion of certain parts is reported to analytics.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Tutorial;
using UnityEngine;

namespace Tutorial
{
    public sealed class StoryManager : PersistentGenericSingleton<StoryManager>
    {
        [SerializeField]
        private TutorialScreen storyMessageScreen;
        [SerializeField]
        private TutorialScreen storyTitlesScreen;
        [SerializeField]
        private TutorialHand hand;
        [SerializeField]
        private Camera cameraComponent;

        private TutorialPartsManager tutorialPartsManager;
        private CutscenesPartsFactory cutscenesPartsFactory;
        private GameOpeningPartsFactory gameOpeningPartsFactory;
        private Coroutine storyPartsUpdateCoroutine;

        protected override void Awake()
        {
            base.Awake();
            // The story camera stays off until UpdateStoryPartsCoroutine turns it on; both
            // factories also receive this camera.
            this.cameraComponent.enabled = false;
            this.cutscenesPartsFactory = new CutscenesPartsFactory(this, this.storyTitlesScreen, this.cameraComponent);
            // Built after cutscenesPartsFactory because it takes that factory as a constructor
            // argument.
            this.gameOpeningPartsFactory =
                new GameOpeningPartsFactory(this, this.cutscenesPartsFactory, this.storyMessageScreen, this.hand, this.cameraComponent);
        }

        public void ShowCampaignCutscene(string cutsceneId, IList<BattleSoldier> soldiers = null)
        {
            // -1 is Unity's SleepTimeout.NeverSleep, which keeps the device screen from dimming
            // while the cutscene plays.
            Screen.sleepTimeout = -1;
            // Maps campaign cutscene ids to the Show methods below; an unknown id is only logged
            // and leaves any running chapter untouched.
            switch (cutsceneId)
            {
                case "CutsceneSpyResque":
                    this.ShowSpyRescueCutscene(soldiers);
                    break;
                case "CutsceneCommandoReturn":
                    this.ShowCommandoReturnCutscene(soldiers);
                    break;
                case "CutsceneHypnosysPt1":
                    this.ShowHypnosysCutScene(soldiers);
                    break;
                case "CutsceneFinal":
                    this.ShowFinalCutScene(soldiers);
                    break;
                default:
                    Logger.LogError(string.Format("Can't find cut scene with id {0}", cutsceneId));
                    break;
            }
        }

        public void ShowGameOpening()
        {
            PersistentGenericSingleton<TutorialManager>.Instance.IsEnabled = false;
            var gameOpening = this.gameOpeningPartsFactory.GetGameOpeningParts();
            // Stop must come before Start: StartStoryChapter overwrites the manager and coroutine
            // fields, so without the stop the old coroutine would keep running with no field left
            // to stop it.
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(gameOpening);
        }

        public void ReplayOpeningCutscene()
        {
            var openingCutscene = this.cutscenesPartsFactory.GetReplayOpeningCutsceneParts();
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(openingCutscene);
        }

        public void ShowCommandoReturnCutscene(IList<BattleSoldier> soldiers = null)
        {
            var commandoReturnCutscene = this.cutscenesPartsFactory.GetCommandoReturnCutsceneParts(soldiers);
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(commandoReturnCutscene);
        }

        public void ShowFinalCutScene(IList<BattleSoldier> soldiers = null)
        {
            var finalCutscene = this.cutscenesPartsFactory.GetFinalCutsceneParts(soldiers);
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(finalCutscene);
        }

        public void ShowSpyRescueCutscene(IList<BattleSoldier> soldiers = null)
        {
            var spyResqueCutscene = this.cutscenesPartsFactory.GetSpyResqueCutsceneParts(soldiers);
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(spyResqueCutscene);
        }

        public void ShowHypnosysCutScene(IList<BattleSoldier> soldiers = null)
        {
            var hypnosysCutscene = this.cutscenesPartsFactory.GetHypnosysCutscenesParts(soldiers);
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(hypnosysCutscene);
        }

        public void ShowCheRevealCutscene(IList<BattleSoldier> soldiers = null)
        {
            // The first Che soldier is removed from the caller's list itself, not a copy; a null
            // list is passed on to the factory unchanged.
            if (soldiers != null)
            {
                var che = soldiers.FirstOrDefault(s => s.Class == SoldierClass.Che);
                if (che != null)
                {
                    soldiers.Remove(che);
                }
            }

            var cheRevealCutscene = this.cutscenesPartsFactory.GetCheRevealCutsceneParts(soldiers);
            this.StopCurrentStoryChapter();
            this.StartStoryChapter(cheRevealCutscene);
        }

        public void FinishCurrentPart()
        {
            // Does nothing when no chapter is running.
            if (this.tutorialPartsManager != null)
            {
                this.tutorialPartsManager.SkipCurrentPart();
            }
        }

        public void StopCurrentStoryChapter()
        {
            if (this.tutorialPartsManager != null)
            {
                // Unsubscribing keeps the dropped manager from reporting part completions to
                // analytics after another chapter takes over.
                this.tutorialPartsManager.PartCompleted -= this.TutorialPartsManager_TutorialPartCompleted;
                this.tutorialPartsManager = null;
            }

            if (this.storyPartsUpdateCoroutine != null)
            {
                this.StopCoroutine(this.storyPartsUpdateCoroutine);
            }
        }

        private void StartStoryChapter(IEnumerable<TutorialPart> storyChapterParts)
        {
            this.tutorialPartsManager = new TutorialPartsManager(storyChapterParts);
            this.tutorialPartsManager.PartCompleted += this.TutorialPartsManager_TutorialPartCompleted;
            // StartCoroutine runs the body up to its first yield immediately, so the camera is
            // enabled, and a first part may start, within this call.
            this.storyPartsUpdateCoroutine = this.StartCoroutine(this.UpdateStoryPartsCoroutine());
        }

        private IEnumerator UpdateStoryPartsCoroutine()
        {
            this.cameraComponent.enabled = true;
            // The loop has no exit of its own; it ends through StopCurrentStoryChapter or when
            // Unity stops the object's coroutines on deactivation or destruction.
            while (true)
            {
                if (this.tutorialPartsManager.IsTutorialIdle)
                {
                    // A null result means there is no part to start yet; the check repeats on the
                    // next frame.
                    var newPart = this.tutorialPartsManager.GetPartToStart();
                    if (newPart != null)
                    {
                        this.tutorialPartsManager.StartPart(newPart);
                    }
                }

                yield return null;
            }
        }

        private void TutorialPartsManager_TutorialPartCompleted(string partName)
        {
            // Only the two cutscene parts and the demo battle's end are logged; every other part
            // name is ignored.
            switch (partName)
            {
                case TutorialPartIds.Cutscene1:
                    AnalyticLogger.LogCutScenePlayed(1);
                    break;
                case TutorialPartIds.Cutscene2:
                    AnalyticLogger.LogCutScenePlayed(2);
                    break;
                case TutorialPartIds.GetPartBattle6WaitEndBattle:
                    AnalyticLogger.LogDemoBattlePassed();
                    break;
            }
        }
    }
}
