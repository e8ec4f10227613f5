/// <summary>
/// A part of a player reward that the reward views show on its own.
/// </summary>
public enum PlayerRewardComponent
{
    Gold,
    Cash,
    SkillPoints,
    Skills,
    VipSubscripton
}
