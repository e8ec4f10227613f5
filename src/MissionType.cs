/// <summary>
/// The kinds of missions of the opponent selection map.
/// </summary>
public enum MissionType
{
    Campaign,
    Farm,
    Boss,
    Ladder,
    Pvp,
    VipCampaign,
    Class
}
