/*
 * Holds the tutorial parts in descending sort order and tracks the one part it last started.
 * Callers choose a part with GetPartToStart or GetPartToSkip, which return the first part that is
 * not completed and meets a condition, then call StartPart or SkipPart. StartPart subscribes to
 * the part's Finished event. When it fires, the manager unsubscribes, raises PartCompleted with
 * the part's name if the part is completed, and goes back to idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Tutorial
{
    public sealed class TutorialPartsManager
    {
        private TutorialPart currentTutorialPart;

        public TutorialPartsManager(IEnumerable<TutorialPart> parts)
        {
            var sortedParts = new List<TutorialPart>(parts);
            // Sort uses TutorialPart's default comparer and Reverse then makes the order
            // descending, so every lookup finds the highest-ranked part first; if TutorialPart has
            // no comparer, Sort throws InvalidOperationException.
            sortedParts.Sort();
            sortedParts.Reverse();
            Parts = sortedParts;
        }

        public event Action<string> PartCompleted;

        public bool IsTutorialIdle
        {
            get { return currentTutorialPart == null; }
        }

        public IEnumerable<TutorialPart> Parts { get; private set; }

        /// <summary>
        /// With no parts this is true.
        /// </summary>
        public bool IsTutorialCompleted
        {
            get
            {
                foreach (var part in Parts)
                {
                    if (!part.IsCompleted)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public TutorialPart GetPartToStart()
        {
            return GetFirstNotCompletedPart(part => part.CanStart);
        }

        public TutorialPart GetPartToSkip()
        {
            return GetFirstNotCompletedPart(part => part.IsShouldBeSkipped);
        }

        /// <summary>
        /// Subscribing before Start means a part that finishes synchronously inside Start is still
        /// seen.
        /// </summary>
        public void StartPart(TutorialPart tutorialPart)
        {
            currentTutorialPart = tutorialPart;
            currentTutorialPart.Finished += TutorialPart_Finished;
            currentTutorialPart.Start();
        }

        public void SkipPart(TutorialPart tutorialPart)
        {
            Logger.LogWarning(string.Format("Skip tutorial part {0}.", tutorialPart.Name), "TUTORIAL");
            // Marks the part completed without starting it; SkipPart itself raises no
            // PartCompleted event.
            tutorialPart.Complete();
        }

        public void SkipCurrentPart()
        {
            if (currentTutorialPart != null && currentTutorialPart.CanSkip)
            {
                SkipPart(currentTutorialPart);
            }
        }

        private TutorialPart GetFirstNotCompletedPart(Predicate<TutorialPart> condition = null)
        {
            foreach (var part in Parts)
            {
                bool isNotCompleted = !part.IsCompleted;
                bool isConditionTrue = condition == null || condition(part);
                if (isNotCompleted && isConditionTrue)
                {
                    return part;
                }
            }

            return null;
        }

        private void TutorialPart_Finished()
        {
            currentTutorialPart.Finished -= TutorialPart_Finished;
            // A part that finishes without being completed raises no PartCompleted event but still
            // frees the manager.
            if (currentTutorialPart.IsCompleted)
            {
                OnPartCompleted(currentTutorialPart.Name);
            }

            currentTutorialPart = null;
        }

        private void OnPartCompleted(string name)
        {
            var handler = PartCompleted;
            if (handler != null)
            {
                handler.Invoke(name);
            }
        }
    }
}
