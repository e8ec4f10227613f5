using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Unity.Scheduler;

/// <summary>
/// The player's VIP subscription: active until its timer runs out, when Expired is raised once so
/// that the player synchronizes it with the server. The scheduler drives it as a runnable.
/// </summary>
public class VipSubscription : IRunnable, ITimer
{
    private readonly QuickTimer timer;

    private bool isExpired;

    public VipSubscription(string id, QuickTimer timer)
    {
        this.Id = id;
        this.timer = timer;
        // A timer that never started (no subscription) has nothing to expire.
        this.isExpired = !timer.IsStarted;
    }

    /// <summary>
    /// Occurs once when the subscription runs out.
    /// </summary>
    public event Action Expired;

    /// <summary>
    /// Gets the subscription id of the configuration.
    /// </summary>
    public string Id { get; private set; }

    /// <summary>
    /// Gets a value indicating whether the subscription is running.
    /// </summary>
    public virtual bool IsActive
    {
        get { return this.TimeRemaining > TimeSpan.Zero; }
    }

    /// <summary>
    /// Gets the time until the subscription runs out.
    /// </summary>
    public virtual TimeSpan TimeRemaining
    {
        get { return ServerTime.GetServerRemainingTime(this.timer.RemainingTime); }
    }

    bool IRunnable.ReadyToComplete
    {
        get { return !this.isExpired && !this.IsActive; }
    }

    /// <summary>
    /// Gets the hint telling how long the subscription still runs.
    /// </summary>
    public string GetExpirationHint()
    {
        return Loc.GetFormatedTranslation("Hints", "VipSubscriptionExpirationHint", this.TimeRemaining.ToShortCoupleTimeComonentString(true));
    }

    void IRunnable.Complete()
    {
        this.isExpired = true;
        var handler = this.Expired;
        if (handler != null)
        {
            handler();
        }
    }
}
