/*
 * Event arguments for joining a group, with the group id and a money balance; unlike resource
 * arguments, they carry no skill points.
 */
using System;
using Dranera.PocketTroopers.Common;

public class JoinGroupEventArgs : EventArgs
{
	public JoinGroupEventArgs(Money money, string groupId)
	{
		Money = money;
		GroupId = groupId;
	}

	public string GroupId { get; private set; }

	public Money Money { get; private set; }
}
