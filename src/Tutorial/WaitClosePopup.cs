/*
 * Waits for the open popup to close: it takes the first active popup from the popup manager,
 * listens for its Closed event and flashes the hand over its close button. The step is interrupted
 * when no popup is active or when the chosen popup has no close button. Completion comes from the
 * popup's Closed event rather than from a click on the button itself. OnFinish detaches from the
 * popup and hides the hand.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitClosePopup : WaitUserAction
    {
        private readonly ITutorialHand hand;
        private Popup popupToClose;

        public WaitClosePopup(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public override void StartWait()
        {
            base.StartWait();
            if (!IsAwaiting)
            {
                return;
            }

            // This guards the lookup below; GetActivePopup walks AvailablePopups in order and
            // returns the first one that reports IsActive.
            if (PopupManager.IsActiveAtLeastOne)
            {
                popupToClose = GetActivePopup();

                // The handler is attached and the popup recorded before ShowHand, so if ShowHand
                // interrupts for a missing close button, OnFinish still has popupToClose and can
                // detach from it.
                popupToClose.Closed += Popup_Closed;
                ShowHand(popupToClose);
            }
            else
            {
                Interrupt();
            }
        }

        protected override void OnFinish()
        {
            if (popupToClose != null)
            {
                popupToClose.Closed -= Popup_Closed;
            }

            hand.Hide();
        }

        private void ShowHand(Popup currentPopup)
        {
            var closeButtonObject = currentPopup.CloseButton;
            if (closeButtonObject != null)
            {
                hand.ShowFlashing(closeButtonObject);
            }
            else
            {
                Interrupt();
            }
        }

        private Popup GetActivePopup()
        {
            foreach (var popup in PopupManager.AvailablePopups)
            {
                if (popup.IsActive)
                {
                    return popup;
                }
            }

            return null;
        }

        private void Popup_Closed(Popup popup)
        {
            Complete();
        }
    }
}
