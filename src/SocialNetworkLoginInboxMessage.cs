using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// Invites the player to connect the social networks not connected yet, for the reward of the
/// first connection of each.
/// </summary>
public sealed class SocialNetworkLoginInboxMessage : InboxMessage
{
    private readonly SocialConnections socialConnections;

    public SocialNetworkLoginInboxMessage(Inbox inbox, SocialConnections socialConnections)
        : base(inbox)
    {
        this.socialConnections = socialConnections;
    }

    /// <summary>
    /// Gets the sum of the first connection rewards of the networks not connected yet.
    /// </summary>
    public Money FirstConnectRewardSummary
    {
        get
        {
            return this.socialConnections
                .Where(connection => !connection.IsExists)
                .Aggregate(Money.Zero, (sum, connection) => sum + connection.FirstConnectReward);
        }
    }

    public override void ApplyAction()
    {
        PopupManager.ShowNotConnectedSocialNetworksSelection();
    }
}
