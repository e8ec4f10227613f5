using System;

/// <summary>
/// The mission types that a map placeholder may hold; a placeholder can allow several.
/// </summary>
[Flags]
public enum PlaceholderAvailableMissionTypes
{
    Pvp = 1,
    Campaign = 2,
    Farm = 4,
    Boss = 8,
    Ladder = 16,
    VipCampaign = 32
}
