using System;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Class provides notification about <see cref="PlayerProfileData"/> events.
/// </summary>
public class PlayerEventArgs : EventArgs
{
	/// <summary>
	/// Event data carrying a player profile.
	/// </summary>
	public PlayerEventArgs(PlayerProfileData player)
	{
		PlayerProfileData = player;
	}

	/// <summary>
	/// Gets the player profile.
	/// </summary>
	public PlayerProfileData PlayerProfileData { get; private set; }
}
