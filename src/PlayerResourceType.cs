/// <summary>
/// The player's resources
/// </summary>
public enum PlayerResourceType
{
     cash (virtual money),
     gold (real money) and skill points.:Cash,
    Gold,
    SkillPoints
}
