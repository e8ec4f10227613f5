/*
 * Ends as impossible as soon as it starts, and its OnFinish only hides the tutorial hand.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitTrainingFinish : WaitUserAction
    {
        private readonly ITutorialHand hand;

        public WaitTrainingFinish(MonoBehaviour contextBehaviour, ITutorialHand hand) : base(contextBehaviour)
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }
        
        public override void StartWait()
        {
            base.StartWait();
            // Called right after base.StartWait, so the step reports ImpossibleToDo whenever it is
            // started.
            Interrupt();
        }

        protected override void OnFinish()
        {
            hand.Hide();
        }
    }
}
