using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// Friend soldier got event arguments.
/// </summary>
public class FriendSoldierReceivedEventArgs
{
	/// <summary>
	/// Event data carrying the friend soldier that was received.
	/// </summary>
	public FriendSoldierReceivedEventArgs(SoldierInfo soldierInfo)
	{
		SoldierInfo = soldierInfo;
	}

	/// <summary>
	/// Gets the soldier info.
	/// </summary>
	public SoldierInfo SoldierInfo { get; private set; }
}
