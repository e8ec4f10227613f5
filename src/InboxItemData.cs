/*
 * Base inbox entry that records only whether it can be collected, a flag fixed at construction.
 */
using System;

public class InboxItemData
{
	public InboxItemData(Boolean isCollectible)
	{
		IsCollectible = isCollectible;
	}

	public Boolean IsCollectible { get; private set; }
}
