/*
 * Base for rewards that change game state: it keeps the reward value and its components. Each
 * subclass's Apply makes its change, then calls OnApplied to raise Applied.
 */
using Dranera.PocketTroopers.Common;
using System;
using System.Collections.Generic;

public abstract class ApplicableReward
{
    public abstract void Apply();

    protected ApplicableReward(PlayerReward rewardValue)
    {
        Value = rewardValue;
    }

    public event Action Applied;

    public PlayerReward Value { get; private set; }

    public IList<PlayerRewardComponent> Components
    {
        get { return Value.GetComponents(); }
    }

    protected void OnApplied()
    {
        if (Applied != null)
        {
            Applied();
        }
    }
}
