/*
 * Event args that carry one ServerUrlData value, set once in the constructor.
 */
using System;

public class ServerUrlEventArgs : EventArgs
{
	public ServerUrlEventArgs(ServerUrlData serverUrlData)
	{
		ServerUrlData = serverUrlData;
	}

	public ServerUrlData ServerUrlData { get; private set; }
}
