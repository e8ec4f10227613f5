/// <summary>
/// The player's resources: cash (virtual money), gold (real money) and skill points.
/// </summary>
public enum PlayerResourceType
{
    Cash,
    Gold,
    SkillPoints
}
