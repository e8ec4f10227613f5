/// <summary>
/// The number a reward item view shows.
/// </summary>
public enum NumericRewardItemViewType
{
    GameRating,
    Gold,
    Cash,
    SkillPoints
}
