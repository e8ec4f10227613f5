/*
 * Presents one room improvement as an upgrade shop product that is bought level by level. The icon
 * and description refer to the next level, clamped to the maximum, while price and parameter
 * values come from the improvement and its config. Buying is allowed only while the base check
 * passes, the improvement is below its maximum level and its upgrade requirement holds. The
 * purchase flow targets the room of the player's military base that contains the improvement.
 */
using System.Collections.ObjectModel;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using UnityEngine;

public sealed class RoomImprovementProduct : ShopProduct
{
    private readonly AuthorizationController authController;
    private readonly RoomImprovement improvement;
    private readonly RoomImprovementConfig cfg;
    private readonly Player player;

    public override Price Price => GetPrice();
    public override string Name => GetName();
    public override string Description => GetDescription();

    public RoomImprovementName ImprovementName => improvement.Name;
    public int ImprovementLevel => improvement.Level;
    public int ImprovementMaxLevel => improvement.MaxLevel;

    public string PictureName 
    {
        get 
        {
            // Shows the level the upgrade leads to: level 2 of 5 gives 3, and a maxed level 5 of 5
            // stays 5.
            var improvementLevel = Mathf.Clamp(improvement.Level + 1, 0, improvement.MaxLevel);
            return cfg.GetLevelConfiguration(improvementLevel).IconId;
        }
    }

    public bool IsUpgradeRequirementSatisfied => improvement.UpgradeRequirement.IsConditionSatisfied;
    public string RequiredImprovement => improvement.UpgradeRequirement.RequiredImprovementName;
    public int RequiredImprovementLevel => improvement.UpgradeRequirement.RequiredImprovementLevel;

    public bool IsImprovementFullyUpgraded => improvement.Level == improvement.MaxLevel;

    public RoomImprovementProduct(ShopProductNewArrivalMarker newArrivalMarker, AuthorizationController authController,
        Player player, RoomImprovement improvement, RoomImprovementConfig improvementConfig)
        : base(string.Empty, ShopProductType.Upgrade, newArrivalMarker)
    {
        this.authController = authController;
        this.player = player;
        this.improvement = improvement;
        this.cfg = improvementConfig;
    }

    public override bool CanAcquire()
    {
        return base.CanAcquire() && !IsImprovementFullyUpgraded && IsUpgradeRequirementSatisfied;
    }

    public string GetParameterValue(RoomImprovementParameter parameter)
    {
        var parameterValue = parameter.GetValue(improvement.Level);
        // The arsenal improvement's value also counts the configured extra slots once they are
        // unlocked; for example, 10 base plus 2 extra shows 12.
        if (improvement.Name == RoomImprovementName.ArsenalLevel && player.Army.IsArsenalExtraSlotsUnlocked)
        {
            var gameConfiguration = new GameConfigProvider();
            parameterValue += gameConfiguration.GetArsenalExtraSlotsCount();
        };        
        return UpgradeParameterConverter.GetParameterString(improvement.Name, parameter.Name, parameterValue);
    }

    public string GetParameterIncreaseValue(RoomImprovementParameter parameter)
    {
        try
        {
            // Shows the gain of the next level; for example, 10 at the current level and 14 at the
            // next gives 4.
            var incrementValue = parameter.GetValue(ImprovementLevel + 1) - parameter.GetValue(ImprovementLevel);
            return UpgradeParameterConverter.GetParameterString(ImprovementName, parameter.Name, incrementValue);
        }
        catch (System.InvalidOperationException)
        {
            // An InvalidOperationException from either GetValue call is logged with both levels
            // and becomes an empty string instead of propagating.
            Logger.LogError(string.Format("Parameter {0} value for the improvement {1} of {2} or {3} level is not defined in configuration.",
                new object[] { parameter.Name, ImprovementName, ImprovementLevel, ImprovementLevel + 1 }), "UNGROUPED");
            return string.Empty;
        }
    }

    public Collection<RoomImprovementParameter> GetImprovementParameters()
    {
        return cfg.Parameters;
    }

    protected override ShopProductAcquiringFlow CreateAcquiringFlow()
    {
        // The improvement name maps to its containing room, which the flow needs along with the
        // improvement itself.
        var roomName = ImprovementName.GetContainingRoom();
        var room = player.MilitaryBase.GetRoom(roomName);

        return new RoomImprovementProductAcquiringFlow(authController, room, improvement);
    }

    private string GetDescription()
    {
        var improvementLevel = Mathf.Clamp(improvement.Level + 1, 0, improvement.MaxLevel);
        return LocUtils.Room.GetImprovementDescription(improvement.Name, improvementLevel);
    }

    private Price GetPrice()
    {
        return Price.FromMoney(improvement.UpgradeCost);
    }

    private string GetName()
    {
        return improvement.Name.ToLocalizedName();
    }
}
