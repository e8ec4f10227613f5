/*
 * Event args that carry one flag, PlayerRegistered, set in the constructor.
 */
using System;

public class StartGameEventArgs : EventArgs
{
	public StartGameEventArgs(bool playerRegistered)
	{
		PlayerRegistered = playerRegistered;
	}

	public bool PlayerRegistered { get; private set; }
}
