/*
 * Completes once the player's army holds at least the configured number of soldiers, checking the
 * count each frame in a coroutine on the context behaviour. The threshold is the
 * TutorialSoldiersStats parameter read in Initialize. If the threshold is 0 or already met, the
 * coroutine completes the step before its first yield, so this happens inside StartWait.
 */
using System.Collections;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;
using Dranera.PocketTroopers;

namespace Tutorial
{
    public sealed class WaitPlayerStats : WaitUserAction
    {
        private int soldiersCount;

        public WaitPlayerStats(MonoBehaviour contextBehaviour)
            : base(contextBehaviour)
        {
        }

        public override void Initialize(TutorialWaitUserAction userAction)
        {
            base.Initialize(userAction);
            soldiersCount = userAction.GetIntegerParameter(TutorialParameterName.TutorialSoldiersStats);
        }

        public override void StartWait()
        {
            base.StartWait();
            ContextBehaviour.StartCoroutine(WaitCoroutine());
        }

        protected override void OnFinish()
        {
            // do nothing
        }

        private IEnumerator WaitCoroutine()
        {
            // Example: with a threshold of 3 and 2 soldiers, this yields every frame until a third
            // soldier is added; the loop also ends if the step stops awaiting, which the check
            // below tells apart.
            while (IsAwaiting && GameContext.Game.Player.Army.Soldiers.Length < soldiersCount)
            {
                yield return null;
            }

            if (IsAwaiting)
            {
                Complete();
            }
        }
    }
}
