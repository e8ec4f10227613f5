/// <summary>
/// Battle table maps, numbered from 1, so Campaign1Map is 2 and zero matches no member.
/// </summary>
public enum BattleTableMapType
{
	WorldMap = 1,
	Campaign1Map
}
