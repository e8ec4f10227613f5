using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Checks, before a mission starts, that the player's squad may fight it: the squad has fighters,
/// holds every required class and no forbidden one, and a VIP mission has an active VIP
/// subscription.
/// </summary>
public sealed class InitMissionValidator
{
    private readonly InitMissionCondition condition;
    private readonly Player player;

    public InitMissionValidator(InitMissionCondition condition, Player player)
    {
        AssertUtils.NotNull(player, "player");
        this.condition = condition ?? new InitMissionCondition();
        this.player = player;
    }

    /// <summary>
    /// Gets a value indicating whether the mission type's VIP condition holds: only the VIP
    /// campaign asks for an active VIP subscription.
    /// </summary>
    public static bool CheckVipCondition(MissionType missionType, Player player)
    {
        if (missionType != MissionType.VipCampaign)
        {
            return true;
        }

        return player.VipSubscription != null && player.VipSubscription.IsActive;
    }

    /// <summary>
    /// Checks the squad against the condition for a mission of the type.
    /// </summary>
    public InitMissionValidationResult Validate(MissionType missionType)
    {
        List<Soldier> fighters = player.Army.ReadyFighters;
        if (fighters.Count == 0)
        {
            return Invalid("NoFightersInSquad");
        }

        if (!CheckVipCondition(missionType, player))
        {
            return Invalid("VipSubscriptionRequired");
        }

        var squadClasses = new HashSet<SoldierClass>(fighters.Select(s => s.Class));
        if (condition.RequiredClasses.Any(c => !squadClasses.Contains(c)))
        {
            return Invalid("RequiredClassesMissing");
        }

        if (condition.ForbiddenClasses.Any(c => squadClasses.Contains(c)))
        {
            return Invalid("ForbiddenClassesInSquad");
        }

        return InitMissionValidationResult.Valid;
    }

    private static InitMissionValidationResult Invalid(string hintKey)
    {
        return new InitMissionValidationResult(false, Loc.GetTranslation("Hints", hintKey));
    }
}
