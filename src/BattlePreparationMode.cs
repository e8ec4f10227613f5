/// <summary>
/// Battle preparation modes; None is 6, so the zero default matches no member.
/// </summary>
public enum BattlePreparationMode
{
	None = 6,
	AirStrike = 1,
	AttackSettings = 2,
	Reanimation = 3,
	Healing = 4,
	FriendHelp = 5
}
