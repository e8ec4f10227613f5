/*
 * Models one skill as a name, a weight and a broken flag; its level, max-level state, sell price
 * and level thresholds are all looked up in the game config from the name and weight. Two skills
 * of the same name that are not broken and not at max level can merge, which moves weight into the
 * destination up to the config's maximum. Equality and hashing cover name, weight and broken flag
 * only, and a skill holds a back reference to the slot it sits in, set by SkillSlot.
 */
using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Utils;
using SkillName = Dranera.PocketTroopers.Common.SkillName;

public sealed class Skill : ICloneable, IEquatable<Skill>
{
    private readonly GameConfigProvider config = new GameConfigProvider();

    public Skill(SkillName name, int weight, bool isBroken)
    {
        Name = name;
        Weight = weight;
        IsBroken = isBroken;
    }

    bool IEquatable<Skill>.Equals(Skill other)
    {
        return Equals(this, other);
    }

    public SkillName Name { get; private set; }

    public int Weight { get; private set; }

    public int SlotIndex
    {
        get { return SkillSlot.Index; }
    }

    public SkillSlot SkillSlot { get; private set; }

    public bool IsBroken { get; private set; }

    public int Level
    {
        get { return config.GetSkillLevel(Name, Weight); }
    }

    /// <summary>
    /// Levels that SkillUtils classifies as enemy skill levels are mapped through its
    /// normalization; other levels pass through unchanged, and IsMaxLevel checks this normalized
    /// value.
    /// </summary>
    public int NormalizedLevel
    {
        get
        {
            var isEnemySkill = SkillUtils.IsEnemySkillLevel(Level);
            return isEnemySkill ? SkillUtils.NormalizeEnemySkillLevel(Level) : Level;
        }
    }

    public bool IsMaxLevel
    {
        get { return config.IsMaxSkillLevel(Name, NormalizedLevel); }
    }

    private int MaxSkillWeight
    {
        get { return config.GetMaxSkillValue(Name); }
    }

    public void SetSlot(SkillSlot slot)
    {
        SkillSlot = slot;
    }

    public void Update(bool isBroken)
    {
        Update(Weight, isBroken);
    }

    public void Update(int weight, bool isBroken)
    {
        Weight = weight;
        IsBroken = isBroken;
    }

    /// <summary>
    /// Uses the same conditions as GetMergeResultType, and also refuses when either skill is
    /// already at max level.
    /// </summary>
    public bool CanMerge(Skill skill)
    {
        AssertUtils.NotNull(skill, "skillToMerge");

        if (!ReferenceEquals(skill, this) && Name == skill.Name && !IsBroken && !skill.IsBroken)
        {
            return !IsMaxLevel && !skill.IsMaxLevel;
        }

        return false;
    }

    /// <summary>
    /// Full adds the whole source weight to this skill. Partial fills this skill to the max and
    /// leaves the rest in the source: with a max of 100, a destination of 70 and a source of 50,
    /// the sum 120 is over the max, so the source drops to 20 and the destination becomes 100.
    /// Failed changes nothing.
    /// </summary>
    public SkillsMergeResultType Merge(Skill skillToMerge)
    {
        var mergeResultType = GetMergeResultType(skillToMerge);

        switch (mergeResultType)
        {
            case SkillsMergeResultType.Full:
                Weight += skillToMerge.Weight;
                break;
            case SkillsMergeResultType.Partial:
                skillToMerge.Weight -= (MaxSkillWeight - Weight);
                Weight = MaxSkillWeight;
                break;
        }

        AnalyticLogger.LogSkillMerged(Level);
        return mergeResultType;
    }

    public int GetSellPrice()
    {
        return config.GetSkillSellPrice(this);
    }

    public int GetWeightRequiredToNextLevel()
    {
        return config.GetSkillValueRequiredForNextLevel(Name, Weight);
    }

    /// <summary>
    /// Weight above the threshold of the current level; with a threshold of 40 and weight 55 this
    /// returns 15. It is 0 at max level and for enemy skill levels.
    /// </summary>
    public int GetOverweightAtCurrentLevel()
    {
        if (!IsMaxLevel)
        {
            var isEnemySkill = SkillUtils.IsEnemySkillLevel(Level);
            return isEnemySkill ? 0 : Weight - config.GetSkillValue(Name, Level);
        }

        return 0;
    }

    /// <summary>
    /// The clone has no slot, so it can be given to another slot without SetSkill rejecting it as
    /// already assigned.
    /// </summary>
    public object Clone()
    {
        return new Skill(Name, Weight, IsBroken);
    }

    public override bool Equals(object obj)
    {
        return Equals(this, obj as Skill);
    }

    public override int GetHashCode()
    {
        // Uses the same three fields as Equals, so equal skills always hash alike; the slot is
        // ignored by both.
        return (Name.GetHashCode() * 397) ^ Weight.GetHashCode() ^ IsBroken.GetHashCode();
    }

    /// <summary>
    /// Two nulls are equal, null and a skill are not; otherwise the name, weight and broken flag
    /// decide.
    /// </summary>
    private static bool Equals(Skill s1, Skill s2)
    {
        if (ReferenceEquals(s1, s2))
        {
            return true;
        }

        if (ReferenceEquals(s1, null))
        {
            return ReferenceEquals(s2, null);
        }

        if (ReferenceEquals(s2, null))
        {
            return false;
        }

        return s1.Name == s2.Name && s1.Weight == s2.Weight && s1.IsBroken == s2.IsBroken;
    }

    private SkillsMergeResultType GetMergeResultType(Skill skill)
    {
        AssertUtils.NotNull(skill, "skillToMerge");

        if (!ReferenceEquals(skill, this) && Name == skill.Name && !IsBroken && !skill.IsBroken)
        {
            var mergeResultWeight = Weight + skill.Weight;
            return mergeResultWeight <= MaxSkillWeight ? SkillsMergeResultType.Full : SkillsMergeResultType.Partial;
        }

        return SkillsMergeResultType.Failed;
    }
}

public static class SkillConfigExtension
{
    /// <summary>
    /// Enumerable.First throws when the config lists no entry for the requested level.
    /// </summary>
    public static SkillLevelConfig GetSkillLevelConfig(this SkillConfig config, int level)
    {
        return config.LevelsConfig.First(item => item.Level == level);
    }

    /// <summary>
    /// The maximum weight is the value required to reach the config's MaxLevel.
    /// </summary>
    public static int GetMaxWeight(this SkillConfig config)
    {
        return config.GetSkillLevelConfig(config.MaxLevel).ValueRequired;
    }
}
