/*
 * Formats a room improvement parameter value for display with the shared number formatter.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
public static class UpgradeParameterConverter
{
	public static string GetParameterString(RoomImprovementName improvementName, RoomImprovementParameterName parameterName, double value)
	{
		switch (parameterName)
		{
		// These parameters get the same plain format as the default branch.
		case RoomImprovementParameterName.MaxHealth:
		case RoomImprovementParameterName.ArmorRegenerationSpeed:
		case RoomImprovementParameterName.GoldOnUnitKill:
		case RoomImprovementParameterName.SkillPointsOnUnitKill:
		case RoomImprovementParameterName.OneTimeDamagePercent:
			return FormatNumberWithDelimiters.GetFormatedDouble(value, ',', '.', 3, 2);
		case RoomImprovementParameterName.MaxArmor:
			// Only Radar's MaxArmor is scaled by 100 and shown as a percent, e.g. 0.25 shows as 25
			// followed by %; MaxArmor for other improvements uses the plain format.
			if (improvementName == RoomImprovementName.Radar)
			{
				return FormatNumberWithDelimiters.GetFormatedDouble(value * 100.0, ',', '.', 3, 2) + "%";
			}
			return FormatNumberWithDelimiters.GetFormatedDouble(value, ',', '.', 3, 2);
		default:
			return FormatNumberWithDelimiters.GetFormatedDouble(value, ',', '.', 3, 2);
		}
	}
}
