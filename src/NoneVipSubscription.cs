using System;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Stands for no VIP subscription: never active, so it never expires.
/// </summary>
public sealed class NoneVipSubscription : VipSubscription
{
    public NoneVipSubscription()
        : base(string.Empty, new QuickTimer())
    {
    }

    public override bool IsActive
    {
        get { return false; }
    }

    public override TimeSpan TimeRemaining
    {
        get { return TimeSpan.Zero; }
    }
}
