using System;

/// <summary>
/// Data of the player's consent to buy the missing amount of a resource in the buy resource
/// pop-up.
/// </summary>
public sealed class BuyResourceAcceptedEventArgs : EventArgs
{
    /// <summary>
    /// Initializes the data.
    /// </summary>
    /// <param name="resource">The resource to buy.</param>
    /// <param name="amount">The amount to buy.</param>
    public BuyResourceAcceptedEventArgs(PlayerResourceType resource, int amount)
    {
        this.Resource = resource;
        this.Amount = amount;
    }

    /// <summary>
    /// Gets the resource to buy.
    /// </summary>
    public PlayerResourceType Resource { get; private set; }

    /// <summary>
    /// Gets the amount to buy.
    /// </summary>
    public int Amount { get; private set; }
}
