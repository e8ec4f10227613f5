/*
 * Turns a received ladder result item into an inbox message: the notification id goes to the
 * server inbox message base, and the level, name, place, awarded group, reward and finish time are
 * copied once into read-only properties.
 */
using System;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The result of a finished ladder: the player's place and the reward of the place's group.
/// </summary>
public sealed class LadderResultInboxMessage : ServerInboxMessage
{
    /// <summary>
    /// The data is read in the base call already, so null data throws before any property is set.
    /// </summary>
    public LadderResultInboxMessage(Inbox inbox, Player player, IPlayerComponent playerComponent, LadderResultInboxItemData data)
        : base(inbox, player, playerComponent, data.NotificationId)
    {
        this.Level = data.LadderLevel;
        this.Name = data.LadderName;
        this.Position = data.LadderPosition;
        this.AwardedGroupIndex = data.LadderAwardedGroupIndex;
        this.Reward = data.LadderReward;
        this.FinishedAtTime = data.LadderFinishedAt;
    }

    public int Level { get; private set; }

    public string Name { get; private set; }

    public int Position { get; private set; }

    public int AwardedGroupIndex { get; private set; }

    public PlayerReward Reward { get; private set; }

    public DateTime FinishedAtTime { get; private set; }
}
