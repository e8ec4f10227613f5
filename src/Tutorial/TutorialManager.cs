/*
 * Runs the tutorial at runtime as a persistent singleton component. When the feature flag is on,
 * Start subscribes to the player's Updated event. Each update rebuilds the part list from the
 * player's remaining tutorial part names and restarts a per-frame coroutine. While IsEnabled is
 * set and the parts manager is idle, the coroutine skips every part whose skip test passes,
 * recording each as completed on the player, then starts the next startable part. Parts that
 * report completion are also recorded on the player.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class TutorialManager : PersistentGenericSingleton<TutorialManager>
    {
        [SerializeField]
        private TutorialHand hand;

        [SerializeField]
        private TutorialScreen tutorialScreen;

        private TutorialPartsManager tutorialPartsManager;
        private Player player;
        private Coroutine tutorialPartsUpdateCoroutine;

        public TutorialManager()
        {
        }

        public bool IsEnabled { get; set; }

        /// <summary>
        /// Nothing is built here; the first tutorial run begins only when the player raises
        /// Updated.
        /// </summary>
        private void Start()
        {
            if (ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialEnabled)
            {
                player = GameContext.Game.Player;
                player.Updated += Player_Updated;
            }
            else
            {
                // With the feature off, the whole object is deactivated and never subscribes to
                // player updates.
                gameObject.SetActive(false);
            }
        }

        private TutorialPartsManager CreatePartsManager()
        {
            IEnumerable<TutorialPart> tutorialParts = GetTutorialParts();
            var manager = new TutorialPartsManager(tutorialParts);

            return manager;
        }

        private void StartTutorial()
        {
            tutorialPartsManager = CreatePartsManager();
            tutorialPartsManager.PartCompleted += TutorialPartsManager_TutorialPartCompleted;
            tutorialPartsUpdateCoroutine = StartCoroutine(UpdateTutorialPartsCoroutine());
        }

        /// <summary>
        /// Works when StartTutorial has never run, because both fields are null-checked.
        /// Unsubscribing stops the discarded manager from reporting completions to the player.
        /// </summary>
        private void StopTutorial()
        {
            if (tutorialPartsManager != null)
            {
                tutorialPartsManager.PartCompleted -= TutorialPartsManager_TutorialPartCompleted;
                tutorialPartsManager = null;
            }

            if (tutorialPartsUpdateCoroutine != null)
            {
                StopCoroutine(tutorialPartsUpdateCoroutine);
            }
        }

        /// <summary>
        /// Part order follows the player's remaining-part list. A name with no matching
        /// configuration makes the factory throw ArgumentException.
        /// </summary>
        private IEnumerable<TutorialPart> GetTutorialParts()
        {
            var cfg = new GameConfigProvider();
            List<string> playerTutorialPartsLeft = player.GetTutorialPartsLeft();
            var factory = new TutorialPartsFactory(cfg, this, hand, tutorialScreen);
            var tutorialParts = new List<TutorialPart>(playerTutorialPartsLeft.Count);
            var sb = new StringBuilder(300);
            for (var index = 0; index < playerTutorialPartsLeft.Count; ++index)
            {
                string tutorialPartName = playerTutorialPartsLeft[index];
                TutorialPart tutorialPart = factory.GetTutorialPart(tutorialPartName);
                sb.Append(tutorialPartName + ", ");
                tutorialParts.Add(tutorialPart);
            }

            Logger.Log(
                                       string.Format("List of uncompleted tutorial parts: {0}", sb),
                                       Logger.LogNames.Tutorial);

            return tutorialParts;
        }

        /// <summary>
        /// Polls once per frame. While IsEnabled is false the loop keeps waiting without ending,
        /// and it exits only once the manager reports the tutorial completed.
        /// </summary>
        private IEnumerator UpdateTutorialPartsCoroutine()
        {
            while (true)
            {
                if (IsEnabled && tutorialPartsManager.IsTutorialIdle)
                {
                    SkipObsoleteTutorialParts();
                    TryStartNextTutorialPart();
                }

                if (tutorialPartsManager.IsTutorialCompleted)
                {
                    break;
                }

                yield return null;
            }
        }

        /// <summary>
        /// Repeats until no skippable part remains, so several obsolete parts can be passed over in
        /// one frame before a start is attempted.
        /// </summary>
        private void SkipObsoleteTutorialParts()
        {
            var skipped = TrySkipNextTutorialPart();
            while (skipped)
            {
                skipped = TrySkipNextTutorialPart();
            }
        }

        private void TryStartNextTutorialPart()
        {
            TutorialPart nextTutorialPart = tutorialPartsManager.GetPartToStart();
            if (nextTutorialPart != null)
            {
                tutorialPartsManager.StartPart(nextTutorialPart);
            }
        }

        /// <summary>
        /// A skipped part is written to the player as completed, the same way a finished part is.
        /// </summary>
        private bool TrySkipNextTutorialPart()
        {
            TutorialPart nextTutorialPart = tutorialPartsManager.GetPartToSkip();
            if (nextTutorialPart != null)
            {
                tutorialPartsManager.SkipPart(nextTutorialPart);
                CompleteTutorialPart(nextTutorialPart.Name);

                return true;
            }

            return false;
        }

        private void CompleteTutorialPart(string partName)
        {
            player.CompleteTutorialPart(partName);
        }

        private void TutorialPartsManager_TutorialPartCompleted(string partName)
        {
            CompleteTutorialPart(partName);
        }

        /// <summary>
        /// Every player update discards the current manager and coroutine and builds fresh ones
        /// from the player's remaining parts. Step progress held by the old part objects is lost.
        /// </summary>
        private void Player_Updated()
        {
            StopTutorial();
            StartTutorial();
        }
    }
}
