/*
 * Waits until the tutorial location named HQOverview is reached, reusing the polling from
 * WaitLocation with the name fixed in the constructor. Initialize is overridden empty, so a
 * configured location parameter cannot replace that name. StartWait also creates a button wait
 * that shares the context and hand. OnFinish completes that button wait after WaitLocation's own
 * finish.
 */
using UnityEngine;

namespace Tutorial
{
    public sealed class WaitHQOverview : WaitLocation
    {
        private readonly ITutorialHand hand;
        private WaitButtonClick waitButton;

        public WaitHQOverview(MonoBehaviour contextBehaviour, ITutorialHand hand)
            : base(contextBehaviour, "HQOverview")
        {
            AssertUtils.NotNull(hand, "Tutorial hand");
            this.hand = hand;
        }

        public override void Initialize(Dranera.PocketTroopers.Common.Configuration.TutorialWaitUserAction userAction)
        {
        }

        public override void StartWait()
        {
            base.StartWait();
            waitButton = new WaitButtonClick(ContextBehaviour, hand);
        }

        protected override void OnFinish()
        {
            base.OnFinish();
            if (waitButton != null)
            {
                waitButton.Complete();
            }
        }
    }
}
