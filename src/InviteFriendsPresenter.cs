/*
 * Lists friends who are not in the app yet and lets the player invite them, hiding anyone invited
 * within the last seven days. Sent invites are kept in PlayerPrefs as a JSON list of friend id and
 * UTC ticks, under a key that includes the player id. UpdateContent loads that list and filters
 * the friends. Each invite click sends the message, rewrites the stored list and removes the
 * friend from the view.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class InviteFriendsPresenter : MonoBehaviour
{
	[SerializeField]
	private InviteFriendsView view;

	private List<FriendInvitationData> sentInvitationsData;

	private SocialConnection socialConnection;

	private static readonly TimeSpan MinIntervalBetweenInvites = TimeSpan.FromDays(7.0);

	private string InviteFriendsPrefsKey
	{
		get
		{
			return string.Format("InvitedFriendsKey_{0}", GameContext.Game.Player.Id);
		}
	}

	private void Start()
	{
		view.InviteButtonClicked += View_InviteButtonClicked;
	}

	/// <summary>
	/// Must run before any invite click, since it sets the connection and the invitation list that
	/// those handlers use.
	/// </summary>
	public void UpdateContent(SocialConnection socialConnection)
	{
		this.socialConnection = socialConnection;
		sentInvitationsData = GetSentInvitations();
		IEnumerable<SocialNetworkUser> users = CheckUsers(socialConnection.GetFriendsNotInApp());
		view.UpdateView(users);
	}

	private List<FriendInvitationData> GetSentInvitations()
	{
		if (PlayerPrefs.HasKey(InviteFriendsPrefsKey))
		{
			string data = PlayerPrefs.GetString(InviteFriendsPrefsKey);
			JSONSerializer serializer = new JSONSerializer();
			return serializer.Deserialize<List<FriendInvitationData>>(data);
		}
		// With no saved key, every friend counts as never invited.
		return new List<FriendInvitationData>();
	}

	private IEnumerable<SocialNetworkUser> CheckUsers(IEnumerable<SocialNetworkUser> users)
	{
		DateTime utcNow = ServerTime.UtcNow;
		List<SocialNetworkUser> usersToShow = new List<SocialNetworkUser>();
		foreach (SocialNetworkUser user in users)
		{
			// FindLast returns the last match, so the latest saved invite for a friend is
			// checked.
			FriendInvitationData friendInvitationData = sentInvitationsData.FindLast((FriendInvitationData invite) => invite.FriendSocialId == user.Id);
			if (friendInvitationData != null)
			{
				TimeSpan timeSinceInvite = utcNow - new DateTime(friendInvitationData.InviteDateTicks, DateTimeKind.Utc);
				// The test is strictly greater: a friend invited 8 days ago is shown again, but
				// one invited exactly 7 days ago is not.
				if (timeSinceInvite > MinIntervalBetweenInvites)
				{
					usersToShow.Add(user);
				}
			}
			else
			{
				usersToShow.Add(user);
			}
		}
		return usersToShow;
	}

	private void SendInvite(SocialNetworkUser user)
	{
		string text = Loc.GetTranslation("Social", "InviteFriendsTextMessage");
		socialConnection.Invite(user.Id, text);
	}

	private void UpdateUsers(SocialNetworkUser user)
	{
		DateTime utcNow = ServerTime.UtcNow;
		// Each invite replaces any older entry for the same friend.
		sentInvitationsData.RemoveAll((FriendInvitationData invite) => invite.FriendSocialId == user.Id);
		// Ticks come from ServerTime.UtcNow and are read back as UTC in CheckUsers.
		sentInvitationsData.Add(new FriendInvitationData(user.Id, utcNow.Ticks));
		JSONSerializer serializer = new JSONSerializer();
		string data = serializer.Serialize(sentInvitationsData);
		PlayerPrefs.SetString(InviteFriendsPrefsKey, data);
	}

	private void View_InviteButtonClicked(SocialNetworkUser user)
	{
		SendInvite(user);
		UpdateUsers(user);
		view.RemoveItem(user);
	}
}
