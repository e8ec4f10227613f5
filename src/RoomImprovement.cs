using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

/// <summary>
/// One improvement of a base room at its current level; the price and the requirement of the
/// next level, and its parameters, come from the configuration.
/// </summary>
public class RoomImprovement
{
    private readonly GameConfigProvider cfg;

    public RoomImprovement(RoomImprovementName name, GameConfigProvider cfg)
    {
        this.cfg = cfg;
        this.Name = name;
        this.Level = cfg.GetImprovementInitialLevel(name);
    }

    /// <summary>
    /// Gets the improvement name.
    /// </summary>
    public RoomImprovementName Name { get; private set; }

    /// <summary>
    /// Gets the current level; 0 means not built yet.
    /// </summary>
    public int Level { get; private set; }

    /// <summary>
    /// Gets the highest level.
    /// </summary>
    public int MaxLevel
    {
        get { return this.cfg.GetImprovementMaxLevel(this.Name); }
    }

    /// <summary>
    /// Gets the price of the next level.
    /// </summary>
    public Money UpgradeCost
    {
        get { return this.cfg.GetImprovementUpgradeCost(this.Name, this.Level + 1); }
    }

    /// <summary>
    /// Gets what the next level requires of the other improvements.
    /// </summary>
    public ImprovementUpgadeRequirement UpgradeRequirement
    {
        get { return this.cfg.GetUpgradeToLevelRequirement(this.Name, this.Level + 1); }
    }

    /// <summary>
    /// Gets a value indicating whether the improvement is sold in the shop.
    /// </summary>
    public bool IsVisibleInShop
    {
        get { return this.cfg.GetImprovementVisibleState(this.Name); }
    }

    /// <summary>
    /// Gets a value indicating whether the improvement is above its initial level.
    /// </summary>
    public bool IsUpgraded
    {
        get { return this.Level > this.cfg.GetImprovementInitialLevel(this.Name); }
    }

    /// <summary>
    /// Gets the value of one of the improvement's parameters at the current level.
    /// </summary>
    public double GetParameter(RoomImprovementParameterName parameterName)
    {
        return this.cfg.GetImprovementParameter(this.Name, parameterName, this.Level);
    }

    /// <summary>
    /// Gets the value at the given level of the parameter the improvement lists at the given
    /// position (an improvement with one effect, such as a capacity, has one parameter).
    /// </summary>
    public double GetParameterValue(int parameterIndex, int level)
    {
        var parameter = this.cfg.GetRoomImprovementConfig(this.Name).Parameters.ElementAt(parameterIndex);
        return parameter.GetValue(level);
    }

    /// <summary>
    /// Sets the level the server reports.
    /// </summary>
    public void SetLevel(int level)
    {
        this.Level = level;
    }
}
