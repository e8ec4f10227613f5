using Dranera.PocketTroopers.Common;

/// <summary>
/// The warehouse: its capacity improvement gives how many soldiers the army holds.
/// </summary>
public sealed class Warehouse : Room
{
    public Warehouse(RoomName name, Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
        : base(name, player, cfg, militaryBaseComponent)
    {
    }
}
