using Dranera.PocketTroopers.Common;

/// <summary>
/// The hospital: its medical improvements help wounded soldiers in battle.
/// </summary>
public sealed class Hospital : Room
{
    public Hospital(RoomName name, Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
        : base(name, player, cfg, militaryBaseComponent)
    {
    }
}
