/*
 * Applies a reward by adding its money and skill points to the player's resources, then raises
 * Applied for listeners.
 */
using Dranera.PocketTroopers.Common;

public sealed class ApplicableResourceReward : ApplicableReward
{
    private readonly PlayerResources resources;

    public ApplicableResourceReward(PlayerResources resources, PlayerReward rewardValue) : base(rewardValue)
    {
        this.resources = resources;
    }

    public override void Apply()
    {
        resources.AddResources(Value.Money, Value.SkillPoints);
        OnApplied();
    }
}
