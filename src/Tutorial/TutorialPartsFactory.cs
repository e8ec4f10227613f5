/*
 * Builds runnable tutorial parts from the tutorial configuration fetched once at construction.
 * GetTutorialPart finds a part's configuration by name and turns each step configuration into a
 * step with a text message and a wait action. It then attaches start and skip conditions built
 * through TutorialCondition.CreateCondition. Wait actions are chosen by name and receive the
 * MonoBehaviour passed in as their context, together with the hand or tutorial screen they need.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public class TutorialPartsFactory
    {
        /// <summary>
        /// Passed to every wait action; TutorialManager supplies itself here.
        /// </summary>
        private readonly MonoBehaviour contextBehaviour;
        private readonly TutorialHand hand;
        private readonly List<TutorialPartConfig> tutorialParts;
        private readonly TutorialScreen tutorialScreen;

        public TutorialPartsFactory(
            GameConfigProvider cfg,
            MonoBehaviour contextBehaviour,
            TutorialHand hand,
            TutorialScreen tutorialScreen)
        {
            // The configuration list is fetched here once, and GetTutorialPart searches it for
            // each name requested.
            tutorialParts = cfg.GetTutorialConfig();
            this.contextBehaviour = contextBehaviour;
            this.tutorialScreen = tutorialScreen;
            this.hand = hand;
        }

        /// <summary>
        /// Throws ArgumentException when no configured part has the name.
        /// </summary>
        public TutorialPart GetTutorialPart(string name)
        {
            TutorialPartConfig cfg = GetTutorialPartConfig(name);
            IEnumerable<TutorialStep> steps = CreateStepsSequence(cfg.Steps);

            // The TutorialPart constructor copies name, skip permission and priority from the
            // config and treats an inactive config as completed.
            var tutorialPart = new TutorialPart(steps, cfg);

            TutorialActionCondition skipActionCondition = cfg.SkipCondition;
            TutorialActionCondition startActionCondition = cfg.StartCondition;

            // The skip condition is created before the start condition, each from its own
            // configuration node.
            tutorialPart.SkipCondition = TutorialCondition.CreateCondition(skipActionCondition);
            tutorialPart.StartCondition = TutorialCondition.CreateCondition(startActionCondition);

            // The log includes each condition's ToString, which lists the parameters it read.
            Logger.Log(
                string.Format(
                    "Create tutorial part: {0}, SkipConditions: {1}; StartCondition: {2}",
                    tutorialPart.Name,
                    tutorialPart.SkipCondition,
                    tutorialPart.StartCondition),
                Logger.LogNames.Tutorial);

            return tutorialPart;
        }

        /// <summary>
        /// Each step pairs a TextMessage, shown on the tutorial screen at the configured key and
        /// position, with the action the player must perform. WaitUserAction is null when the
        /// action name is unknown.
        /// </summary>
        private TutorialStep CreateStep(TutorialStepConfig stepConfig)
        {
            TutorialTextMessage tutorialMessage = stepConfig.Message;
            Message messageScreen = new TextMessage(
                tutorialScreen,
                tutorialMessage.MessageKey,
                tutorialMessage.MessagePosition);
            var tutorialStep = new TutorialStep
                               {
                                   Message = messageScreen,
                                   WaitUserAction = CreateWaitUserAction(stepConfig.WaitUserAction)
                               };

            return tutorialStep;
        }

        /// <summary>
        /// Keeps configuration order, which becomes the order in which TutorialPart runs the steps.
        /// </summary>
        private IEnumerable<TutorialStep> CreateStepsSequence(
            System.Collections.ObjectModel.Collection<TutorialStepConfig> stepsConfigs)
        {
            var steps = new List<TutorialStep>(stepsConfigs.Count);
            foreach (TutorialStepConfig stepConfig in stepsConfigs)
            {
                TutorialStep step = CreateStep(stepConfig);
                steps.Add(step);
            }

            return steps;
        }

        /// <summary>
        /// Maps the configured action name to a wait action instance. It then initializes the
        /// instance with the same configuration node, so each action reads its own parameters.
        /// </summary>
        private WaitUserAction CreateWaitUserAction(TutorialWaitUserAction waitUserAction)
        {
            WaitUserAction waitUserActionObject;
            TutorialWaitUserActionName waitUserActionId = waitUserAction.Name;
            switch (waitUserActionId)
            {
                // Most actions receive the hand. AnyTap gets the tutorial screen instead, and
                // PlayerFinancialStats, LocationChanged and BaseUpgradeAcquired get only the
                // context behaviour.
                case TutorialWaitUserActionName.SkillTap:
                    waitUserActionObject = new WaitSkillTap(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.WindowClose:
                    waitUserActionObject = new WaitClosePopup(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SkillEquip:
                    waitUserActionObject = new WaitEquipSkill(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.EndTraining:
                    waitUserActionObject = new WaitTrainingFinish(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SelectSoldierForHealingOnBattle:
                    waitUserActionObject = new WaitBattleSoldierHealing(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.ObjectInteraction:
                    waitUserActionObject = new WaitObjectInteraction(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SkillMerge:
                    waitUserActionObject = new WaitMergeSkill(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.PlayerFinancialStats:
                    waitUserActionObject = new WaitPlayerStats(contextBehaviour);
                    break;
                case TutorialWaitUserActionName.SkillBuy:
                    waitUserActionObject = new WaitBuySkill(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SelectSoldierBattlePreparationResurrect:
                    waitUserActionObject = new WaitBattleSoldierReanimation(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.WaitSquadPreparationButton:
                    waitUserActionObject = new WaitBattlePreparationModeSelected(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SelectSoldierHQ:
                    waitUserActionObject = new WaitHQSoldierSelected(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SelectTrainingStat:
                    waitUserActionObject = new WaitTrainingStatSelection(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SelectWoundedSoldier:
                    waitUserActionObject = new WaitWoundedSoldierSelected(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.AirstrikeTargetSet:
                    waitUserActionObject = new WaitBattleAirStrikeTargetSet(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.AnyTap:
                    waitUserActionObject = new WaitTap(contextBehaviour, tutorialScreen);
                    break;
                case TutorialWaitUserActionName.ButtonClick:
                    waitUserActionObject = new WaitButtonClick(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.LocationChanged:
                    waitUserActionObject = new WaitLocation(contextBehaviour);
                    break;
                case TutorialWaitUserActionName.SelectSoldierOnBattle:
                    waitUserActionObject = new WaitBattleSoldierSelected(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.WaitHQOverviewLoadingComplete:
                    waitUserActionObject = new WaitHQOverview(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.RookieSelected:
                    waitUserActionObject = new WaitRookieSelected(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.SelectAidKitImprovement:
                    waitUserActionObject = new WaitSelectAidKitImprovement(contextBehaviour, hand);
                    break;
                case TutorialWaitUserActionName.BaseUpgradeAcquired:
                    waitUserActionObject = new WaitBaseUpgradeAcquired(contextBehaviour);
                    break;
                // An unknown name logs a warning and yields null. That null is returned without
                // calling Initialize.
                default:
                    waitUserActionObject = null;
                    Logger.LogWarning(string.Format("There is no WaitUserAction with Id {0}", waitUserActionId),
                                                  Logger.LogNames.Ungrouped);

                    break;
            }

            if (waitUserActionObject != null)
            {
                waitUserActionObject.Initialize(waitUserAction);
            }

            return waitUserActionObject;
        }

        /// <summary>
        /// Linear search; when names are duplicated, the first configured entry wins.
        /// </summary>
        private TutorialPartConfig GetTutorialPartConfig(string name)
        {
            foreach (TutorialPartConfig tutorialPartConfig in tutorialParts)
            {
                if (tutorialPartConfig.Name == name)
                {
                    return tutorialPartConfig;
                }
            }

            throw new ArgumentException(string.Format("There is no tutorial part with name {0}", name));
        }
    }
}
