using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;

/// <summary>
/// Translations that are built from game values (enums, names and levels) rather than written
/// out as terms, grouped by the part of the game that shows them.
/// </summary>
public static class LocUtils
{
    private static readonly Random random = new Random();

    /// <summary>
    /// Picks a random translation among the numbered keys prefix1..prefixCount of the category.
    /// </summary>
    private static string GetRandomNumberedTranslation(string category, string keyPrefix, int count)
    {
        int number;
        lock (random)
        {
            number = random.Next(1, count + 1);
        }

        return Loc.GetTranslation(category, keyPrefix + number);
    }

    /// <summary>
    /// Names and descriptions of the soldiers' states.
    /// </summary>
    public static class TrooperState
    {
        private const string Category = "TrooperState";

        /// <summary>
        /// Gets the name of the state, e.g. "Healing".
        /// </summary>
        public static string GetTrooperState(SoldierState state)
        {
            return Loc.GetTranslation(Category, state.ToString());
        }

        /// <summary>
        /// Gets the explanation of what the state means for the soldier.
        /// </summary>
        public static string GetTrooperStateDescription(SoldierState state)
        {
            return Loc.GetTranslation(Category, state + "Description");
        }
    }

    /// <summary>
    /// Names of the wounds.
    /// </summary>
    public static class Wound
    {
        private const string Category = "Wounds";

        /// <summary>
        /// Gets the name of the wound.
        /// </summary>
        public static string GetWoundName(WoundName woundName)
        {
            return Loc.GetTranslation(Category, woundName.ToString());
        }
    }

    /// <summary>
    /// Names and descriptions of the improvements of the base's rooms.
    /// </summary>
    public static class Room
    {
        private const string Category = "RoomImprovements";

        /// <summary>
        /// Gets the name of the improvement as the player sees it.
        /// </summary>
        public static string GetImprovementDisplayName(RoomImprovementName improvementName)
        {
            return Loc.GetTranslation(Category, improvementName.ToString());
        }

        /// <summary>
        /// Gets the name of one parameter of the improvement.
        /// </summary>
        public static string GetImprovementParameterName(RoomImprovementName improvementName, RoomImprovementParameterName parameterName)
        {
            return Loc.GetTranslation(Category, improvementName + "_" + parameterName);
        }

        /// <summary>
        /// Gets the description of the improvement at the given level; the level fills the {0}
        /// placeholder of the translation.
        /// </summary>
        public static string GetImprovementDescription(RoomImprovementName improvementName, int level)
        {
            return Loc.GetFormatedTranslation(Category, improvementName + "Description", level);
        }
    }

    /// <summary>
    /// Names of the skills and of their improvements.
    /// </summary>
    public static class Skill
    {
        private const string Category = "Skills";
        private const string ImprovementsCategory = "PopupSkillInfo";

        /// <summary>
        /// Gets the name of the skill.
        /// </summary>
        public static string GetSkillName(SkillName skillName)
        {
            return Loc.GetTranslation(Category, skillName.ToString());
        }

        /// <summary>
        /// Gets the name shown for a skill that is not revealed yet.
        /// </summary>
        public static string GetUnknownSkillName()
        {
            return Loc.GetTranslation(Category, "Unknown");
        }

        /// <summary>
        /// Gets the name of the skill's improvement; the improvement's value at the skill level
        /// fills the {0} placeholder.
        /// </summary>
        public static string GetSkillImprovementName(SkillImprovementConfig improvement, int skillLevel)
        {
            return Loc.GetFormatedTranslation(ImprovementsCategory, improvement.Name.ToString(), improvement.GetValue(skillLevel));
        }

        /// <summary>
        /// Gets the description of the skill's improvement; the improvement's value at the skill
        /// level fills the {0} placeholder.
        /// </summary>
        public static string GetSkillImprovementDescription(SkillImprovementConfig improvement, int skillLevel)
        {
            return Loc.GetFormatedTranslation(ImprovementsCategory, improvement.Name + "Description", improvement.GetValue(skillLevel));
        }
    }

    /// <summary>
    /// Texts of the soldier's file: classes and base parameters.
    /// </summary>
    public static class SoldierInfo
    {
        private const string Category = "PopupStatInfo";

        /// <summary>
        /// Gets the name of the soldier class.
        /// </summary>
        public static string GetSoldierClassName(SoldierClass soldierClass)
        {
            return Loc.GetTranslation(Category, soldierClass.ToString());
        }

        /// <summary>
        /// Gets the one-line description of the soldier class.
        /// </summary>
        public static string GetSoldierClassShortDescription(SoldierClass soldierClass)
        {
            return Loc.GetTranslation(Category, soldierClass + "ShortDescription");
        }

        /// <summary>
        /// Gets the full description of the soldier class.
        /// </summary>
        public static string GetSoldierClassDescription(SoldierClass soldierClass)
        {
            return Loc.GetTranslation(Category, soldierClass + "Description");
        }

        /// <summary>
        /// Gets the name of the soldier's base parameter.
        /// </summary>
        public static string GetBaseParameterName(BaseParameter parameter)
        {
            return Loc.GetTranslation(Category, parameter.ToString());
        }

        /// <summary>
        /// Gets the description of the soldier's base parameter.
        /// </summary>
        public static string GetBaseParameterDescription(BaseParameter parameter)
        {
            return Loc.GetTranslation(Category, parameter + "Description");
        }

        /// <summary>
        /// Gets the text that tells how the legendary soldier Che is unlocked.
        /// </summary>
        public static string GetCheUnlockDescription()
        {
            return Loc.GetTranslation(Category, "CheUnlockDescription");
        }
    }

    /// <summary>
    /// Tips shown while a scene loads.
    /// </summary>
    public static class Tips
    {
        private const string Category = "LoadingScreen";
        private const int TipsCount = 10;

        /// <summary>
        /// Gets one of the game tips, picked at random.
        /// </summary>
        public static string GetRandomGameTip()
        {
            return GetRandomNumberedTranslation(Category, "Tip", TipsCount);
        }
    }

    /// <summary>
    /// Descriptions of the ladders.
    /// </summary>
    public static class Ladder
    {
        private const string Category = "Ladder";

        /// <summary>
        /// Gets the long description of the ladder named by the localization key.
        /// </summary>
        public static string GetLadderLongDescription(string ladderNameKey)
        {
            return Loc.GetTranslation(Category, ladderNameKey + "LongDescription");
        }

        /// <summary>
        /// Gets the short description of the ladder named by the localization key.
        /// </summary>
        public static string GetLadderShortDescription(string ladderNameKey)
        {
            return Loc.GetTranslation(Category, ladderNameKey + "ShortDescription");
        }
    }

    /// <summary>
    /// Texts of the military base.
    /// </summary>
    public static class MilitaryBase
    {
        private const string Category = "MilitaryBase";

        /// <summary>
        /// Gets the hint that asks the player to pass the next mission of the campaign.
        /// </summary>
        public static string GetPassNextCampaignMissionHint(string missionName, string campaignName)
        {
            string translatedMission = Loc.GetTranslation("Battle", missionName);
            string translatedCampaign = Loc.GetTranslation("Battle", campaignName);
            return Loc.GetFormatedTranslation("Hints", "PassNextCampaignMission", translatedMission, translatedCampaign);
        }

        /// <summary>
        /// Gets the title of the soldier's file, which names the soldier's number.
        /// </summary>
        public static string GetSoldierFileTitle(int soldierId)
        {
            return Loc.GetFormatedTranslation(Category, "SoldierFileTitle", soldierId);
        }
    }

    /// <summary>
    /// Texts of the rewards that unlock new content.
    /// </summary>
    public static class Reward
    {
        private const string Category = "Hints";

        /// <summary>
        /// Gets the hint about the newly unlocked soldier class.
        /// </summary>
        public static string GetNewSoldierClassDescription(SoldierClass soldierClass)
        {
            string className = SoldierInfo.GetSoldierClassName(soldierClass);
            return Loc.GetFormatedTranslation(Category, "NewSoldierClass", className);
        }

        /// <summary>
        /// Gets the hint about the newly unlocked mission type; the battle end reward screen has
        /// its own wording.
        /// </summary>
        public static string GetNewMissionTypeDescription(MissionType missionType, bool isBattleEndReward)
        {
            string key = "NewMissionType" + missionType + (isBattleEndReward ? "AfterBattle" : string.Empty);
            return Loc.GetTranslation(Category, key);
        }
    }

    /// <summary>
    /// Short remarks of the soldiers after a battle.
    /// </summary>
    public static class AfterBattleStatuses
    {
        private const string Category = "Battle";
        private const int StatusesCount = 5;

        /// <summary>
        /// Gets a random remark of a soldier that fell in the battle.
        /// </summary>
        public static string GetRandomBadAfterBattleSoldierStatus()
        {
            return GetRandomNumberedTranslation(Category, "BadAfterBattleStatus", StatusesCount);
        }

        /// <summary>
        /// Gets a random remark of a soldier that stood through the battle.
        /// </summary>
        public static string GetRandomGoodAfterBattleSoldierStatus()
        {
            return GetRandomNumberedTranslation(Category, "GoodAfterBattleStatus", StatusesCount);
        }
    }
}
