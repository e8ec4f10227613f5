using System;

/// <summary>
/// Tells that the player's VIP subscription changed, and whether it came as a reward rather than
/// bought or synchronized.
/// </summary>
public sealed class VipSubscriptionChangedEventArgs : EventArgs
{
    public VipSubscriptionChangedEventArgs(bool isRewardVip)
    {
        IsRewardVip = isRewardVip;
    }

    public bool IsRewardVip { get; private set; }
}
