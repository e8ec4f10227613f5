/*
 * Event arguments that hold the inbox item list; the constructor asserts the list is not null
 * before storing it.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

public sealed class InboxMessagesReceivedEventArgs : EventArgs
{
	public InboxMessagesReceivedEventArgs(IList<InboxItemData> inboxData)
	{
		AssertUtils.NotNull(inboxData, "inboxData");

		InboxData = inboxData;
	}

	public IList<InboxItemData> InboxData { get; private set; }
}
