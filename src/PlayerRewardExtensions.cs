using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Extension methods on <see cref="PlayerReward"/> that build game entities.
/// </summary>
public static class PlayerRewardExtensions
{
    /// <summary>
    /// Every skill of every skill group of the reward, as skills.
    /// </summary>
    public static IList<Skill> GetUnwrappedSkills(this PlayerReward reward)
    {
        return reward.Skills.SelectMany(group => group).Select(data => new Skill(data.Name, data.Value, data.IsBroken)).ToList();
    }
}
