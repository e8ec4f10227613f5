using Dranera.PocketTroopers.Common;

/// <summary>
/// The gym: its training space improvement gives how many soldiers train at once, and an active
/// VIP subscription adds trainers.
/// </summary>
public sealed class Gym : Room
{
    public Gym(RoomName name, Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
        : base(name, player, cfg, militaryBaseComponent)
    {
    }

    /// <summary>
    /// Gets how many soldiers train at once now.
    /// </summary>
    public override int Capacity
    {
        get
        {
            var trainingSpace = this.GetImprovement(RoomImprovementName.TrainingSpace);
            return this.GetCapacityAtLevel(trainingSpace.Level);
        }
    }

    /// <summary>
    /// Gets how many soldiers train at once with the training space fully upgraded.
    /// </summary>
    public int MaxCapacity
    {
        get
        {
            var trainingSpace = this.GetImprovement(RoomImprovementName.TrainingSpace);
            return this.GetCapacityAtLevel(trainingSpace.MaxLevel);
        }
    }

    private int GetCapacityAtLevel(int level)
    {
        var capacity = (int)this.GetImprovement(RoomImprovementName.TrainingSpace).GetParameterValue(0, level);
        var vipSubscription = this.Player.VipSubscription;
        if (vipSubscription != null && vipSubscription.IsActive)
        {
            capacity += this.Configuration.GetVipSubscriptionGymExtraCapacity(vipSubscription.Id);
        }

        return capacity;
    }
}
