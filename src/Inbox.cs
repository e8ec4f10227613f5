using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The player's inbox: the count of new messages the server reports at login, and the messages
/// themselves, loaded on demand.
/// </summary>
public sealed class Inbox
{
    private readonly Player player;

    private readonly IPlayerComponent playerComponent;

    private readonly List<InboxMessage> messages = new List<InboxMessage>();

    private int inboxMessagesCount;

    private int socialInboxMessagesCount;

    public Inbox(Player player, AuthorizationController authorizationController, IPlayerComponent playerComponent)
    {
        this.player = player;
        this.playerComponent = playerComponent;
        authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
    }

    /// <summary>
    /// Occurs when the count of new messages changed.
    /// </summary>
    public event Action MessagesCountChanged;

    /// <summary>
    /// Occurs when the messages are loaded.
    /// </summary>
    public event Action MessagesReceived;

    /// <summary>
    /// Gets the count of messages waiting for the player.
    /// </summary>
    public int NewMessagesCount
    {
        get { return this.inboxMessagesCount + this.socialInboxMessagesCount; }
    }

    /// <summary>
    /// Gets the messages loaded last.
    /// </summary>
    public IList<InboxMessage> Messages
    {
        get { return this.messages; }
    }

    /// <summary>
    /// Sets the counts of the server's messages and of the social network invitations.
    /// </summary>
    public void SetInboxMessagesCount(int inboxMessagesCount, int socialInboxMessagesCount)
    {
        this.inboxMessagesCount = inboxMessagesCount;
        this.socialInboxMessagesCount = socialInboxMessagesCount;
        this.OnEvent(this.MessagesCountChanged);
    }

    /// <summary>
    /// Loads the messages from the server.
    /// </summary>
    public void LoadMessages()
    {
        var operation = this.playerComponent.GetInboxMessages();
        operation.Succeeded += this.GetInboxMessagesOperation_Succeeded;
        operation.Send();
    }

    /// <summary>
    /// Removes an applied message.
    /// </summary>
    public void RemoveMessage(InboxMessage message)
    {
        if (!this.messages.Remove(message))
        {
            return;
        }

        if (message is SocialNetworkLoginInboxMessage)
        {
            this.socialInboxMessagesCount = 0;
        }
        else if (this.inboxMessagesCount > 0)
        {
            this.inboxMessagesCount--;
        }

        this.OnEvent(this.MessagesCountChanged);
    }

    private InboxMessage CreateMessage(InboxItemData data)
    {
        var textData = data as TextMessageInboxItemData;
        if (textData != null)
        {
            return new TextMessage(this, this.player, this.playerComponent, textData);
        }

        var ladderData = data as LadderResultInboxItemData;
        if (ladderData != null)
        {
            return new LadderResultInboxMessage(this, this.player, this.playerComponent, ladderData);
        }

        var autoCollectedData = data as VipCampaignAutoCollectedRewardInboxItemData;
        if (autoCollectedData != null)
        {
            return new VipCampaignAutoCollectedRewardMessage(this, this.player, this.playerComponent, autoCollectedData);
        }

        var stageUnlockedData = data as VipCampaignStageUnlockedInboxData;
        if (stageUnlockedData != null)
        {
            return new VipCampaignStageUnlockedMessage(this, this.player, this.playerComponent, stageUnlockedData);
        }

        // A friend's help is credited by the server when the friend helps; it has no message.
        return null;
    }

    private void GetInboxMessagesOperation_Succeeded(InboxMessagesReceivedEventArgs e)
    {
        this.messages.Clear();
        if (this.socialInboxMessagesCount > 0)
        {
            this.messages.Add(new SocialNetworkLoginInboxMessage(this, this.player.SocialConnections));
        }

        foreach (var data in e.InboxData)
        {
            var message = this.CreateMessage(data);
            if (message != null)
            {
                this.messages.Add(message);
            }
        }

        this.OnEvent(this.MessagesReceived);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        this.messages.Clear();
    }

    private void OnEvent(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }
}
