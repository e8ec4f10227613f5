using Dranera.PocketTroopers.Common;

/// <summary>
/// Helpers on the player's soldiers.
/// </summary>
public static class SoldierExtensions
{
    /// <summary>
    /// Gets the room of the military base where the soldier is: the gym while training, the
    /// hospital while healing, else the command center.
    /// </summary>
    /// <param name="soldier">The soldier.</param>
    /// <returns>The room of the soldier.</returns>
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
