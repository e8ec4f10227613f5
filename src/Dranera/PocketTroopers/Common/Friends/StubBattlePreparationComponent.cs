using System;
using Dranera.Unity.Common.Core;

namespace Dranera.PocketTroopers.Common.Friends
{
    /// <summary>
    /// The battle preparation component of an offline battle: every request succeeds at once and
    /// nothing is sent to the server.
    /// </summary>
    public sealed class StubBattlePreparationComponent : IBattlePreparationComponent
    {
        public IAsyncOperation<EventArgs> HealSoldier(int soldierId)
        {
            return new SucceededOperation();
        }

        public IAsyncOperation<EventArgs> ReanimateSoldier(int soldierId)
        {
            return new SucceededOperation();
        }

        public IAsyncOperation<EventArgs> SetAirStrike(int targetSoldierId)
        {
            return new SucceededOperation();
        }

        public IAsyncOperation<EventArgs> ResetAirStrike()
        {
            return new SucceededOperation();
        }

        public IAsyncOperation<EventArgs> RefillAirStrike()
        {
            return new SucceededOperation();
        }

        public IAsyncOperation<EventArgs> RefillReanimations()
        {
            return new SucceededOperation();
        }

        public IAsyncOperation<EventArgs> RefillHealings()
        {
            return new SucceededOperation();
        }

        /// <summary>
        /// An operation that succeeds when it is sent.
        /// </summary>
        private sealed class SucceededOperation : IAsyncOperation<EventArgs>
        {
            public event Action<EventArgs> Succeeded;

            public bool Send()
            {
                if (this.Succeeded != null)
                {
                    this.Succeeded(EventArgs.Empty);
                }

                return true;
            }
        }
    }
}
