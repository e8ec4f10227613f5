/*
 * Event arguments that carry the soldiers friends have made available, as a sequence of
 * FriendSoldierHelpData stored as passed.
 */
using System.Collections.Generic;

public class FriendsAvailableSoldiersReceivedEventArgs
{
	public FriendsAvailableSoldiersReceivedEventArgs(IEnumerable<FriendSoldierHelpData> availableSoldiers)
	{
		AvailableSoldiers = availableSoldiers;
	}

	public IEnumerable<FriendSoldierHelpData> AvailableSoldiers { get; private set; }
}
