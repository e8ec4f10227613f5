using System;

/// <summary>
/// Countdown of a fixed duration that keeps no clock of its own: the time left is worked out from
/// the start moment whenever it is asked for.
/// </summary>
public sealed class LazyTimer : ITimer
{
    /// <summary>
    /// A started timer with nothing left to count.
    /// </summary>
    public static readonly ITimer StartZero = CreateStarted(TimeSpan.Zero);

    private readonly TimeSpan duration;
    private DateTime? startedAt;

    /// <summary>
    /// Initializes a new timer that counts the duration once started; a negative duration means
    /// the time is already over.
    /// </summary>
    /// <param name="duration">The time to count.</param>
    public LazyTimer(TimeSpan duration)
    {
        this.duration = duration;
    }

    /// <summary>
    /// Gets the time left: the whole duration before the start, then less the time passed since
    /// the start. It goes negative once the time is over.
    /// </summary>
    public TimeSpan TimeRemaining
    {
        get
        {
            if (!this.startedAt.HasValue)
            {
                return this.duration;
            }

            return this.duration - (DateTime.UtcNow - this.startedAt.Value);
        }
    }

    /// <summary>
    /// Gets a value indicating whether the timer was started.
    /// </summary>
    public bool IsStarted
    {
        get { return this.startedAt.HasValue; }
    }

    /// <summary>
    /// Starts counting from now; starting again restarts the count.
    /// </summary>
    public void Start()
    {
        this.startedAt = DateTime.UtcNow;
    }

    private static LazyTimer CreateStarted(TimeSpan duration)
    {
        var timer = new LazyTimer(duration);
        timer.Start();
        return timer;
    }
}
