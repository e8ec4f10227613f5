/*
 * The name and level of one room improvement, both fixed at construction.
 */
using Dranera.PocketTroopers.Common;

public class RoomImprovementData
{
	public RoomImprovementData(RoomImprovementName name, int level)
	{
		Name = name;
		Level = level;
	}

	public RoomImprovementName Name { get; private set; }

	public int Level { get; private set; }
}
