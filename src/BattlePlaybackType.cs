/// <summary>
/// How a battle is shown: on its first run or as a replay.
/// </summary>
public enum BattlePlaybackType
{
	FirstTime,
	ReplayFromBattle,
	Replay
}
