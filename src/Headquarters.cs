using Dranera.PocketTroopers.Common;

/// <summary>
/// The headquarters room: it holds the arsenal, whose level gives the count of arsenal slots, and
/// the strong box, which fills with cash day by day up to its capacity.
/// </summary>
public sealed class Headquarters : Room
{
    public Headquarters(RoomName name, Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
        : base(name, player, cfg, militaryBaseComponent)
    {
    }

    /// <summary>
    /// Gets a value indicating whether the arsenal is not built yet.
    /// </summary>
    public bool IsArsenalLocked
    {
        get { return this.GetImprovement(RoomImprovementName.Arsenal).Level == 0; }
    }

    public int GetArsenalLevel()
    {
        return this.GetImprovement(RoomImprovementName.ArsenalLevel).Level;
    }

    public int GetArsenalMaxLevel()
    {
        return this.GetImprovement(RoomImprovementName.ArsenalLevel).MaxLevel;
    }

    /// <summary>
    /// Gets the count of arsenal slots at an arsenal level.
    /// </summary>
    public int GetArsenalSlotCountAtLevel(int level)
    {
        return (int)this.GetImprovement(RoomImprovementName.ArsenalLevel).GetParameterValue(0, level);
    }

    /// <summary>
    /// Gets how much cash the strong box holds at most; its first parameter.
    /// </summary>
    public double GetStrongBoxCapacity()
    {
        var strongBox = this.GetImprovement(RoomImprovementName.StrongBox);
        return strongBox.GetParameterValue(0, strongBox.Level);
    }

    /// <summary>
    /// Gets how much cash the strong box gains a day; its second parameter.
    /// </summary>
    public double GetStrongBoxDayIncome()
    {
        var strongBox = this.GetImprovement(RoomImprovementName.StrongBox);
        return strongBox.GetParameterValue(1, strongBox.Level);
    }
}
