/*
 * Event arguments for a successful registration, with the profile and client config; unlike login
 * arguments, they have no counters or account-change flag.
 */
using System;
using Dranera.PocketTroopers.Common.Configuration;

public class RegistrationSucceededEventArgs : EventArgs
{
	public RegistrationSucceededEventArgs(PlayerProfileData profileData, ClientConfig clientConfig)
	{
		ProfileData = profileData;
		Config = clientConfig;
	}

	public PlayerProfileData ProfileData { get; private set; }

	public ClientConfig Config { get; private set; }
}
