/// <summary>
/// The parts a player reward can have.
/// </summary>
public enum PlayerRewardComponent
{
    Cash,
    Gold,
    SkillPoints,
    Skills,
    VipSubscripton
}
