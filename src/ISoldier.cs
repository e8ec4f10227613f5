using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// A soldier as views show it, whether of the player's army, a recruit, a friend's or an enemy.
/// </summary>
public interface ISoldier : ISoldierIdentityContainer, ISoldierSkillsContainer, ISoldierBasicParametersContainer
{
    int Id { get; }

    FullName FullName { get; }

    SoldierClass Class { get; }

    int Level { get; }

    int Experience { get; }

    Skill[] ActiveSkills { get; }

    IList<ActiveSkillSlot> ActiveSkillSlots { get; }
}
