/*
 * Adds the unlocked room's data to the player resources args, with money and skill points passed
 * to the base.
 */
using Dranera.PocketTroopers.Common;

public class RoomUnlockedEventArgs : PlayerResourcesEventArgs
{
	public RoomUnlockedEventArgs(RoomData roomData, Money money, int skillPoints)
		: base(money, skillPoints)
	{
		RoomData = roomData;
	}

	public RoomData RoomData { get; private set; }
}
