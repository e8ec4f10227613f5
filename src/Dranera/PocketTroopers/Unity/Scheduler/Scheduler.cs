namespace Dranera.PocketTroopers.Unity.Scheduler
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// On every tick of a metronome asks the registered owners for their processes and completes
    /// those that are ready.
    /// </summary>
    public sealed class Scheduler
    {
        #region Fields

        private readonly IMetronome metronome;

        private readonly List<IHasRunnables> owners = new List<IHasRunnables>();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Scheduler"/> class driven by the metronome.
        /// </summary>
        /// <param name="metronome">Source of the ticks.</param>
        public Scheduler(IMetronome metronome)
        {
            AssertUtils.NotNull(metronome, "metronome");
            this.metronome = metronome;
            this.metronome.Tick += Metronome_Tick;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Registers an owner whose processes are checked on every tick.
        /// </summary>
        /// <param name="owner">The owner of the processes.</param>
        public void Register(IHasRunnables owner)
        {
            AssertUtils.NotNull(owner, "owner");
            if (!owners.Contains(owner))
            {
                owners.Add(owner);
            }
        }

        /// <summary>
        /// Forgets every owner and stops listening to the metronome.
        /// </summary>
        public void Clear()
        {
            owners.Clear();
            metronome.Tick -= Metronome_Tick;
        }

        #endregion

        #region Methods

        private void Metronome_Tick()
        {
            // The owners reuse their runnable lists, and completing a process may change them, so
            // each list is copied before it is walked.
            foreach (var owner in owners.ToArray())
            {
                var runnables = owner.GetRunnables();
                if (runnables == null)
                {
                    continue;
                }

                foreach (var runnable in runnables.ToArray())
                {
                    if (runnable != null && runnable.ReadyToComplete)
                    {
                        runnable.Complete();
                    }
                }
            }
        }

        #endregion
    }
}
