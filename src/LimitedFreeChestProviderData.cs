using System;

/// <summary>
/// Adds the time of the last free collection.
/// </summary>
public class LimitedFreeChestProviderData : ChestProviderData
{
    public LimitedFreeChestProviderData() { }

	/// <summary>
	/// <para>- Don't change to LastCollectionTime</para>
	/// </summary>
	public DateTime LastFreeCollectedAt { get; set; }
}
