using System;

/// <summary>
/// Adds the time of the last paid purchase.
/// </summary>
public class LimitedPaidChestProviderData : ChestProviderData
{
    public LimitedPaidChestProviderData() { }

    /// <summary>
    /// <para>- Don't change to LastPaidCollectionTime</para>
    /// </summary>
	public DateTime LastPurchasedAt { get; set; }
}
