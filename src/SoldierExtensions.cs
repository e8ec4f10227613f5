using Dranera.PocketTroopers.Common;

/// <summary>
/// Where a soldier of the player's army is in the military base.
/// </summary>
public static class SoldierExtensions
{
    /// <summary>
    /// Gets the room the soldier is in: the gym while training, the hospital while healing, the
    /// command center otherwise.
    /// </summary>
    public static RoomName GetRoom(this Soldier soldier)
    {
        switch (soldier.State)
        {
            case SoldierState.Training:
                return RoomName.Gym;
            case SoldierState.Healing:
                return RoomName.Hospital;
            default:
                return RoomName.CommandCenter;
        }
    }
}
