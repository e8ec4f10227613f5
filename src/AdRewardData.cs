/*
 * Pairs an ad reward name with the time it is next available; both are set only in the
 * constructor.
 */
using System;
using Dranera.PocketTroopers.Common;

public class AdRewardData
{
    public AdRewardData(AdRewardName name, DateTime nextAvailableAt)
	{
		Name = name;
		NextAvailableAt = nextAvailableAt;
	}

	public AdRewardName Name { get; private set; }

	public DateTime NextAvailableAt { get; private set; }
}
