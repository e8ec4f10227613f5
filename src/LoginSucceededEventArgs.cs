/*
 * Event arguments for a successful login: the player profile, the client config, the number of new
 * reports, whether the account changed, and two inbox notification counters.
 */
using System;
using Dranera.PocketTroopers.Common.Configuration;

public class LoginSucceededEventArgs : EventArgs
{
	public LoginSucceededEventArgs(PlayerProfileData profileData, int newReportsCount, ClientConfig clientConfig, bool isAccountChanged, int inboxNotifications, int socialInboxNotifications)
	{
		ProfileData = profileData;
		NewReportsCount = newReportsCount;
		Config = clientConfig;
		IsAccountChanged = isAccountChanged;
		InboxNotifications = inboxNotifications;
		SocialInboxNotifications = socialInboxNotifications;
	}

	public PlayerProfileData ProfileData { get; private set; }

	public int NewReportsCount { get; private set; }

	public ClientConfig Config { get; private set; }

	public bool IsAccountChanged { get; private set; }

	/// <summary>
	/// Unlike the other properties, both notification counters have public setters, so handlers can
	/// change them after construction.
	/// </summary>
	public int InboxNotifications { get; set; }

	public int SocialInboxNotifications { get; set; }
}
