/*
 * Runnable tracks a process timed by a QuickTimer, moving its finish earlier by completeDeltaTime,
 * which is taken off both the remaining time and the duration. The scheduler sees it through
 * explicit IRunnable members: ReadyToComplete is true once remaining time reaches zero and
 * Complete has not run, and Complete sets the flag and raises ProcessCompleted. CountdownTimer
 * only exposes the constructor that takes the delta.
 */
using System;
using Dranera.PocketTroopers.Unity.Scheduler;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers;

public sealed class CountdownTimer : Runnable
{
    public CountdownTimer(QuickTimer timer, TimeSpan completeDeltaTime)
        : base(timer, completeDeltaTime)
    {
    }
}

public abstract class Runnable : IRunnable, ITimer
{
    private readonly QuickTimer timer;
    private readonly TimeSpan completeDeltaTime;
    private bool isCompleted;

    protected Runnable(QuickTimer timer)
        : this(timer, TimeSpan.Zero)
    {
    }

    protected Runnable(QuickTimer timer, TimeSpan completeDeltaTime)
    {
        this.timer = timer;
        this.completeDeltaTime = completeDeltaTime;
    }

    public event Action<Runnable> ProcessCompleted;

    bool IRunnable.ReadyToComplete { get { return IsReadyToComplete(); } }

    void IRunnable.Complete() { CompleteProcess(); }

    private TimeSpan Duration { get { return timer.Duration - completeDeltaTime; } }

    /// <summary>
    /// With a 10 s timer, a 2 s delta and 3 s server-remaining, Duration is 8 s, TimeRemaining is 1
    /// s and Progress is 1 − 1/8 = 0.875. Only the upper bound is capped.
    /// </summary>
    public float Progress { get { return Math.Min(1 - (float)(TimeRemaining.TotalMilliseconds / Duration.TotalMilliseconds), 1); } }

    public TimeSpan TimeRemaining { get { return ServerTime.GetServerRemainingTime(timer.RemainingTime) - completeDeltaTime; } }

    public bool IsInProgress { get { return TimeRemaining > TimeSpan.Zero; } }

    protected virtual void CompleteProcess()
    {
        isCompleted = true;
        OnProcessCompleted();
    }

    protected bool IsReadyToComplete()
    {
        // isCompleted stops the scheduler from seeing the process as ready again after Complete
        // has run.
        return !isCompleted && TimeRemaining <= TimeSpan.Zero;
    }

    private void OnProcessCompleted()
    {
        var handler = ProcessCompleted;
        if (handler != null)
        {
            handler(this);
        }
    }
}
