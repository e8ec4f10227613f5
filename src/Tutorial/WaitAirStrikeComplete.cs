/*
 * Waits for a click on the battle preparation go button while air strike mode is open. Clicks, the
 * hand and cleanup come from WaitButtonClick. This class adds a listener for the mode's cancel
 * event and interrupts the step if the mode is missing or cancelled. OnFinish runs the base
 * cleanup first, then detaches the cancel listener.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitAirStrikeComplete : WaitButtonClick
    {
        private AirStrikeMode mode;

        public WaitAirStrikeComplete(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour, hand)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            // This only presets the tag; WaitButtonClick.Initialize replaces it with the
            // configured MenuButtonTag if Initialize is called later.
            ButtonTag = GameObjectTagName.BattlePreparationGoButton;
        }

        public override void StartWait()
        {
            base.StartWait();
            // Stops here when the base call has left the step no longer awaiting, for example
            // after it found no tagged button, so no cancel listener is attached on that path.
            if (!IsAwaiting)
            {
                return;
            }

            mode = GetModeController();
            if (mode != null)
            {
                mode.Сanceled += Mode_Сanceled;
            }
            else
            {
                Interrupt();
            }
        }

        protected override void OnFinish()
        {
            base.OnFinish();

            if (mode != null)
            {
                mode.Сanceled -= Mode_Сanceled;
            }
        }

        private AirStrikeMode GetModeController()
        {
            var controllerObject = GameObjectTag.GetObject(GameObjectTagName.AirStrikeMode);
            return controllerObject.GetComponent<AirStrikeMode>();
        }

        private void Mode_Сanceled()
        {
            Interrupt();
        }
    }
}
