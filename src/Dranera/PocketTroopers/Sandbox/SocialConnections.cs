namespace Dranera.PocketTroopers.Sandbox
{
	using System.Collections.Generic;

	#region Events

	/// <summary> Event FriendsSoldiersHelpReceived represents the help for player from his friends.</summary>
	public sealed class FriendsSoldiersHelpReceivedEventArgs
	{
		/// <summary>
		/// The sequence is kept as passed, not copied, so later changes to it show through.
		/// </summary>
		public FriendsSoldiersHelpReceivedEventArgs(IEnumerable<FriendSoldierHelp> friendsHelp)
		{
			FriendsHelp = friendsHelp;
		}

		public IEnumerable<FriendSoldierHelp> FriendsHelp { get; private set; }
	}

	#endregion
}


namespace Dranera.PocketTroopers
{
	using System.Collections.Generic;

	#region GroupMembershipCheckedEventArgs

	/// <summary>Event GroupMembershipChecked represents information that group membership was checked.</summary>
	public class GroupMembershipCheckedEventArgs
	{
		/// <summary>Initializes a new instance of the class GroupMembershipCheckedEventArgs.</summary>
		public GroupMembershipCheckedEventArgs(string groupId, bool isMember)
		{
			// IsMember reports the result of the check for GroupId only.
			GroupId = groupId;
			IsMember = isMember;
		}

		public string GroupId { get; private set; }

		public bool IsMember { get; private set; }
	}

	#endregion

	#region SocialNetworkErrorEventArgs

	/// <summary>Event SocialNetworkError represents some error in social network.</summary>
	public class SocialNetworkErrorEventArgs
	{
		/// <summary>Initializes a new instance of the class SocialNetworkErrorEventArgs.</summary>
		public SocialNetworkErrorEventArgs(SocialNetworkErrorType errorType, string errorMessage)
		{
			// Both values are stored as passed, without checks.
			ErrorType = errorType;
			ErrorMessage = errorMessage;
		}

		public SocialNetworkErrorType ErrorType { get; private set; }

		public string ErrorMessage { get; private set; }
	}

	#endregion

	#region SocialNetworkFriendsReceivedEventArgs

	/// <summary>Event SocialNetworkFriendsReceived represents that social network friends data is received.</summary>
	public class SocialNetworkFriendsReceivedEventArgs
	{
		/// <summary>Initializes a new instance of the class SocialNetworkFriendsReceivedEventArgs.</summary>
		public SocialNetworkFriendsReceivedEventArgs(IList<SocialNetworkUser> friends, bool arePlayersInApp)
		{
			// The list is stored as passed, not copied. ArePlayersInApp is a single flag for the
			// whole event.
			Friends = friends;
			ArePlayersInApp = arePlayersInApp;
		}

		public IList<SocialNetworkUser> Friends { get; private set; }

		public bool ArePlayersInApp { get; private set; }
	}

	#endregion
}
