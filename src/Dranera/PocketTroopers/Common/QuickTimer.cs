using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A countdown in client time. Setting RemainingTime (as the server's data does) or calling
    /// Start starts it; a timer never started has no time remaining.
    /// </summary>
    public sealed class QuickTimer
    {
        private DateTime endTimeUtc;

        /// <summary>
        /// The whole length of the countdown.
        /// </summary>
        public TimeSpan Duration { get; set; }

        public bool IsStarted { get; private set; }

        /// <summary>
        /// The time left; below zero once the end has passed, so that the client's runnables, which take the
        /// server clock's delta (most often a part of the round trip) off it, still reach their end.
        /// </summary>
        public TimeSpan RemainingTime
        {
            get
            {
                if (!this.IsStarted)
                {
                    return TimeSpan.Zero;
                }

                return this.endTimeUtc - DateTime.UtcNow;
            }

            set
            {
                this.endTimeUtc = DateTime.UtcNow + value;
                this.IsStarted = true;
                if (this.Duration < value)
                {
                    this.Duration = value;
                }
            }
        }

        /// <summary>
        /// True once a started countdown has run out.
        /// </summary>
        public bool IsCompleted
        {
            get { return this.IsStarted && this.RemainingTime <= TimeSpan.Zero; }
        }

        /// <summary>
        /// Tells JSON to write the remaining time of a started timer only, so that a timer never started is read
        /// back not started.
        /// </summary>
        public bool ShouldSerializeRemainingTime()
        {
            return this.IsStarted;
        }

        /// <summary>
        /// Starts a countdown of the given time.
        /// </summary>
        public void Start(TimeSpan remainingTime)
        {
            this.RemainingTime = remainingTime;
        }
    }
}
