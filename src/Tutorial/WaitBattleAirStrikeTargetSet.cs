/*
 * Guides the player to pick an air strike target: it points the hand at one of air strike mode's
 * available targets and completes when that mode raises Completed. The step is interrupted if the
 * mode component is missing or the target list is empty. It is also interrupted if the preparation
 * mode switches to anything other than AirStrike. OnFinish removes both subscriptions made in
 * StartWait and hides the hand.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitBattleAirStrikeTargetSet : WaitUserAction
    {
        private readonly ITutorialHand hand;
        private AirStrikeMode airStrikeMode;

        public WaitBattleAirStrikeTargetSet(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        private BattlePreparationModesManager ModesManager
        {
            get { return BattlePreparationModesManager.Instance; }
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            airStrikeMode = GetAirStrikeMode();
            if (airStrikeMode == null)
            {
                Interrupt();
                return;
            }

            var availableTargets = airStrikeMode.AvailableTargets;
            GameObject randomTarget;
            if (availableTargets.Count > 0)
            {
                // The middle entry is used, not a random one: with 5 targets the index is 5 / 2 =
                // 2, and with 1 target it is 0.
                randomTarget = availableTargets[availableTargets.Count / 2];
            }
            else
            {
                Interrupt();
                return;
            }

            hand.ShowFlashing(randomTarget);
            // Both handlers are attached only after every interrupt check has passed, so the early
            // exits above leave nothing attached to these events.
            ModesManager.ModeSwitched += ModesManager_ModeSwitched;
            airStrikeMode.Completed += AirStrikeMode_Completed;
        }

        protected override void OnFinish()
        {
            if (airStrikeMode != null)
            {
                airStrikeMode.Completed -= AirStrikeMode_Completed;
            }
            ModesManager.ModeSwitched -= ModesManager_ModeSwitched;
            hand.Hide();
        }

        private AirStrikeMode GetAirStrikeMode()
        {
            var controllerObject = GameObjectTag.GetObject(GameObjectTagName.AirStrikeMode);
            return controllerObject.GetComponent<AirStrikeMode>();
        }

        private void AirStrikeMode_Completed()
        {
            // Detaches before Complete, so a second Completed raise cannot complete the step
            // again; the removal in OnFinish then has nothing left to remove.
            airStrikeMode.Completed -= AirStrikeMode_Completed;
            Complete();
        }

        private void ModesManager_ModeSwitched(IBattlePreparationMode mode)
        {
            // A switch that lands on AirStrike is ignored, so re-selecting the air strike mode
            // keeps the step running.
            if (mode.Mode != BattlePreparationMode.AirStrike)
            {
                Interrupt();
            }
        }
    }
}
