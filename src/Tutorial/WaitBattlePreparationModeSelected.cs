/*
 * Waits until the configured battle preparation mode is chosen: it points the hand at the
 * configured button and completes on that button's click. If the manager's current mode already
 * matches, the step completes at once and no hand is shown. The button tag and the mode come from
 * integer parameters read in Initialize; without that call both keep their default enum values.
 * OnFinish detaches the click handler and hides the hand.
 */
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitBattlePreparationModeSelected : WaitUserAction
    {
        private readonly ITutorialHand hand;
        private UIEventButton button;

        public WaitBattlePreparationModeSelected(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public GameObjectTagName ButtonTag { get; set; }

        public BattlePreparationMode PreparationMode { get; set; }

        private BattlePreparationModesManager ModesManager
        {
            get { return BattlePreparationModesManager.Instance; }
        }

        public override void Initialize(TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            // The integer parameters are cast straight to the enums, so a configured value that is
            // outside either enum passes through unchanged.
            ButtonTag = 
                (GameObjectTagName)userAction.GetIntegerParameter(TutorialParameterName.MenuButtonTag);
            PreparationMode = 
                (BattlePreparationMode) userAction.GetIntegerParameter(TutorialParameterName.BattlePreparationMode);
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            // After this check, completion depends only on the button click: the click completes
            // the step even if the switch it causes does not land on PreparationMode.
            if (IsModeAlreadyActive())
            {
                Complete();
            }
            else
            {
                var buttonObject = GameObjectTag.GetObject(ButtonTag);
                if (buttonObject)
                {
                    // Takes the first UIEventButton under the tagged object; inactive children are
                    // searched too because of the true argument, and at least one must exist for
                    // index 0.
                    button = buttonObject.GetComponentsInChildren<UIEventButton>(true)[0];
                    button.Click += Button_Click;
                    hand.ShowFlashing(buttonObject);
                }
                else
                {
                    Interrupt();
                }
            }
        }

        protected override void OnFinish()
        {
            if (button != null)
            {
                button.Click -= Button_Click;
            }

            hand.Hide();
        }

        private bool IsModeAlreadyActive()
        {
            return ModesManager.CurrentMode == PreparationMode;
        }

        private void Button_Click()
        {
            Complete();
        }
    }
}
