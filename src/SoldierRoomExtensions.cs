using Dranera.PocketTroopers.Common;

/// <summary>
/// Where a soldier of the player's army stays in the base.
/// </summary>
public static class SoldierRoomExtensions
{
    /// <summary>
    /// Gets the room the soldier stays in: the gym while training, the hospital while healing,
    /// and the headquarters otherwise (fighters and free soldiers).
    /// </summary>
    /// <param name="soldier">The soldier.</param>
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
