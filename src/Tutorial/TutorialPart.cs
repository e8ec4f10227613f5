/*
 * Runs a tutorial part's steps one after another and raises Finished when the part ends. Start
 * resets to the first step, and each step's Finished event advances to the next. Passing the last
 * step marks the part completed. A step reporting that it cannot finish ends the part early and
 * marks it completed only when CanSkip is set. Start and skip gating come from the conditions
 * assigned to it, and parts compare by Priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common.Configuration;

namespace Tutorial
{
    public sealed class TutorialPart : IComparable<TutorialPart>
    {
        private readonly List<TutorialStep> stepsQueue;
        private int currentStepIndex;
        private TutorialStep currentTutorialStep;
        private bool isForceFinished;

        public TutorialPart(IEnumerable<TutorialStep> steps, bool isCompleted = false)
        {
            IsCompleted = isCompleted;
            stepsQueue = new List<TutorialStep>(steps);
            CanSkip = true;
        }

        /// <summary>
        /// A part configured as inactive is constructed as already completed.
        /// </summary>
        public TutorialPart(
            IEnumerable<TutorialStep> steps,
            TutorialPartConfig cfg)
            : this(steps, !cfg.IsActive)
        {
            Name = cfg.Name;
            CanSkip = cfg.CanSkip;
            Priority = cfg.Priority;
        }

        public event Action Finished;

        public bool CanStart
        {
            get
            {
                return StartCondition.Check();
            }
        }

        public bool IsShouldBeSkipped
        {
            get
            {
                return SkipCondition.Check();
            }
        }

        public void Start()
        {
            Logger.Log(
                                               string.Format("Start tutorial Part \"{0}\"", Name),
                                               Logger.LogNames.Tutorial);
            // Set to -1 so that HandleNextStep's increment lands on the first step. An empty step
            // list finishes the part at once.
            currentStepIndex = -1;
            HandleNextStep();
        }

        /// <summary>
        /// Ends the part from outside. The current step is detached before it is told to finish, so
        /// its own Finished event cannot advance to another step.
        /// </summary>
        public void Complete()
        {
            if (currentTutorialStep != null)
            {
                RemoveStepEventHandlers(currentTutorialStep);
                currentTutorialStep.Finish();
            }

            IsCompleted = true;
            OnFinished();
        }

        /// <summary>
        /// Ascending order, so a lower Priority sorts first.
        /// </summary>
        public int CompareTo(TutorialPart other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public bool IsCompleted { get; private set; }

        public bool CanSkip { get; set; }

        public string Name { get; set; }

        public int Priority { get; set; }

        public TutorialCondition StartCondition { get; set; }

        public TutorialCondition SkipCondition { get; set; }

        private void HandleNextStep()
        {
            ++currentStepIndex;
            if (currentStepIndex < stepsQueue.Count)
            {
                currentTutorialStep = stepsQueue[currentStepIndex];
                StartStep(currentTutorialStep);
            }
            else
            {
                IsCompleted = true;
                OnFinished();
            }
        }

        private void StartStep(TutorialStep tutorialStep)
        {
            AddStepEventHandlers(tutorialStep);
            tutorialStep.Start();
        }

        private void AddStepEventHandlers(TutorialStep tutorialStep)
        {
            tutorialStep.Finished += Step_Finished;
            tutorialStep.ImpossibleToFinish += Step_ImpossibleToFinish;
        }

        private void RemoveStepEventHandlers(TutorialStep tutorialStep)
        {
            tutorialStep.Finished -= Step_Finished;
            tutorialStep.ImpossibleToFinish -= Step_ImpossibleToFinish;
        }

        /// <summary>
        /// Handlers are removed before moving on, so the finished step cannot trigger any further
        /// advances.
        /// </summary>
        private void Step_Finished()
        {
            RemoveStepEventHandlers(currentTutorialStep);
            HandleNextStep();
        }

        /// <summary>
        /// Finished is raised even when CanSkip is false. In that case IsCompleted stays false, so
        /// the part is not counted as done.
        /// </summary>
        private void Step_ImpossibleToFinish()
        {
            if (CanSkip)
            {
                IsCompleted = true;
            }

            RemoveStepEventHandlers(currentTutorialStep);
            OnFinished();
        }

        private void OnFinished()
        {
            Logger.Log(
                string.Format("FINISH PART {0}", Name),
                Logger.LogNames.Tutorial);
            if (Finished != null)
            {
                Finished();
            }
        }
    }
}
