/*
 * Keeps one row object per inbox message in step with the player's inbox. FullRefresh asks the
 * inbox to load and redraws at once from what it holds; the handler hooked in OnEnable redraws
 * again when messages arrive and ends loading. Each redraw drops stale rows, appends rows for new
 * messages, renumbers them and lays out the table.
 */
using System.Collections.Generic;
using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// The list of the messages of the player's inbox, a row a message, made from the row prefab of
/// the message's kind.
/// </summary>
public sealed class InboxView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Table the rows are laid out in.")]
    private UITable table;

    [SerializeField]
    [Tooltip("Row of a text message.")]
    private TextMessageInboxItemView textMessageViewPrefab;

    [SerializeField]
    [Tooltip("Row that invites to connect a social network.")]
    private SocialNetworkInboxMessageView socialNetworkMessageViewPrefab;

    [SerializeField]
    [Tooltip("Row of the result of a ladder.")]
    private LadderResultInboxMessageView ladderResultMessageViewPrefab;

    [SerializeField]
    [Tooltip("Row of an unlocked stage of a VIP campaign.")]
    private VipCampaignStageUnlockedMessageView vipCampaignStageUnlockedViewPrefab;

    [SerializeField]
    [Tooltip("Row of a reward of a VIP campaign that was collected for the player.")]
    private VipCampaignAutoCollectedRewardInboxItemView vipCampaignAutoCollectedRewardViewPrefab;

    [SerializeField]
    [Tooltip("Object shown while the inbox is empty.")]
    private GameObject emptyInboxLabel;

    private readonly List<InboxMessageView> rows = new List<InboxMessageView>();
    /// <summary>
    /// True from FullRefresh until MessagesReceived fires, so a list that is empty only because
    /// loading hasn't finished shows no empty label.
    /// </summary>
    private bool isLoading;

    private Inbox Inbox
    {
        get { return GameContext.Game.Player.Inbox; }
    }

    private void OnEnable()
    {
        // InboxPresenter.Show activates the object before calling FullRefresh, so this handler is
        // hooked before the load starts.
        this.Inbox.MessagesReceived += this.Inbox_MessagesReceived;
    }

    private void OnDisable()
    {
        this.Inbox.MessagesReceived -= this.Inbox_MessagesReceived;
    }

    /// <summary>
    /// Shows the inbox's messages again: rows of messages that left the inbox go, rows of new
    /// messages come, and the rows are numbered again.
    /// </summary>
    public void Refresh()
    {
        IList<InboxMessage> messages = this.Inbox.Messages;

        // Walks backwards so RemoveAt doesn't shift rows not yet visited. A row goes when its
        // object was destroyed (Unity's null check), its message left the inbox, or its object was
        // deactivated.
        for (int i = this.rows.Count - 1; i >= 0; i--)
        {
            InboxMessageView row = this.rows[i];
            if (row == null || !messages.Contains(row.Message) || !row.gameObject.activeSelf)
            {
                if (row != null)
                {
                    Destroy(row.gameObject);
                }

                this.rows.RemoveAt(i);
            }
        }

        // Kept rows stay in their order; rows of new messages are appended after them in the
        // inbox's order.
        foreach (InboxMessage message in messages)
        {
            if (this.rows.Exists(existing => existing.Message == message))
            {
                continue;
            }

            // A message kind with no prefab gets no row and is tried again, with a new warning, on
            // every refresh.
            InboxMessageView row = this.CreateRow(message);
            if (row != null)
            {
                this.rows.Add(row);
            }
        }

        for (int i = 0; i < this.rows.Count; i++)
        {
            // Zero-padding keeps text order equal to list order: row 9 is "009 TextMessage" and
            // row 10 "010 ...", while unpadded "10" would sort before "9".
            this.rows[i].name = string.Format("{0:000} {1}", i, this.rows[i].Message.GetType().Name);
            this.rows[i].TrySetIndex(i + 1);
        }

        if (this.emptyInboxLabel != null)
        {
            this.emptyInboxLabel.SetActive(this.rows.Count == 0 && !this.isLoading);
        }

        if (this.table != null)
        {
            this.table.Reposition();
        }
    }

    /// <summary>
    /// Loads the messages from the server again and shows them when they come.
    /// </summary>
    public void FullRefresh()
    {
        // Set before LoadMessages, so a MessagesReceived raised during the call clears it rather
        // than being overwritten afterwards.
        this.isLoading = true;
        this.Inbox.LoadMessages();
        this.Refresh();
    }

    /// <summary>
    /// Removes every row.
    /// </summary>
    public void Clear()
    {
        // Hide calls this before deactivating the view, so reopening builds every row anew.
        foreach (InboxMessageView row in this.rows)
        {
            if (row != null)
            {
                Destroy(row.gameObject);
            }
        }

        this.rows.Clear();
    }

    private InboxMessageView CreateRow(InboxMessage message)
    {
        InboxMessageView prefab = this.GetPrefab(message);
        if (prefab == null)
        {
            Logger.LogWarning(string.Format("InboxView: no row for the message {0}.", message.GetType().Name), "UI");
            return null;
        }

        // Without a table the rows go under this object and Refresh lays nothing out.
        Transform parent = this.table != null ? this.table.transform : this.transform;
        GameObject rowObject = NGUITools.AddChild(parent.gameObject, prefab.gameObject);
        InboxMessageView row = rowObject.GetComponent<InboxMessageView>();
        row.Initialize(this, message);
        return row;
    }

    private InboxMessageView GetPrefab(InboxMessage message)
    {
        // Checks run in order and the first match wins; any other kind gets null.
        if (message is TextMessage)
        {
            return this.textMessageViewPrefab;
        }

        if (message is SocialNetworkLoginInboxMessage)
        {
            return this.socialNetworkMessageViewPrefab;
        }

        if (message is LadderResultInboxMessage)
        {
            return this.ladderResultMessageViewPrefab;
        }

        if (message is VipCampaignStageUnlockedMessage)
        {
            return this.vipCampaignStageUnlockedViewPrefab;
        }

        if (message is VipCampaignAutoCollectedRewardMessage)
        {
            return this.vipCampaignAutoCollectedRewardViewPrefab;
        }

        return null;
    }

    private void Inbox_MessagesReceived()
    {
        this.isLoading = false;
        this.Refresh();
    }
}
