/*
 * Immutable record of one sent friend invitation: the friend's social id and the invite time as
 * ticks.
 */
namespace Dranera.PocketTroopers
{
	#region
	public sealed class FriendInvitationData
	{
		public FriendInvitationData(string friendSocialId, long inviteDateTicks)
		{
			FriendSocialId = friendSocialId;
			InviteDateTicks = inviteDateTicks;
		}

		public string FriendSocialId { get; private set; }

		public long InviteDateTicks { get; private set; }
	}
	#endregion

}
