using System.Globalization;
using UnityEngine;

/// <summary>
/// VIP campaign level is unlocked and reward is auto collected.
/// </summary>
public sealed class VipCampaignAutoCollectedRewardInboxItemView : InboxMessageView
{
    #region Constants

    /// <summary>
    /// Text message snippet length.
    /// </summary>
    private const int TEXT_SNIPPET_LENGTH = 32;

    #endregion

    #region Fields

    /// <summary>
    /// Label showing the number of this inbox message.
    /// </summary>
    [SerializeField]
    [Tooltip("Label showing the number of this inbox message.")]
    private UILabel numberLabel;

    /// <summary>
    /// Label showing the snippet of text message.
    /// </summary>
    [Tooltip("Label showing the snippet of text message.")]
    [SerializeField]
    private UILabel textMessageSnippetLabel;

    /// <summary>
    /// Button which opens the text message completely.
    /// </summary>
    [SerializeField]
    [Tooltip("Button which opens the text message completely.")]
    private UIEventButton readButton;

    /// <summary>
    /// Local reference to inbox view.
    /// </summary>
    private InboxView inboxView;

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes view with inbox message object.
    /// </summary>
    /// <param name="inboxView"> Inbox view which is the owner of this message. </param>
    /// <param name="inboxMessage"> Inbox message object. </param>
    public override void Initialize(InboxView inboxView, InboxMessage inboxMessage)
    {
        base.Initialize(inboxMessage);

        this.inboxView = inboxView;
        // Relies on the base call having already stored the message that GetText reads.
        textMessageSnippetLabel.text = GetTextMessageSnippet(GetText());
    }

    /// <summary>
    /// Sets inbox item number.
    /// </summary>
    /// <param name="index"> Message index. </param>
    /// <returns> Returns true in case of success. </returns>
    public override bool TrySetIndex(int index)
    {
        IsEven = index % 2 == 0;
        numberLabel.text = index.ToString(CultureInfo.InvariantCulture);

        return true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Awake callback.
    /// </summary>
    private void Awake()
    {
        readButton.Click += ReadButton_Click;
    }

    /// <summary>
    /// Gets the text from the inbox message object, associated with this view.
    /// </summary>
    /// <returns> Returns text of the inbox message. </returns>
    private string GetText()
    {
        // Throws if the message is not a VipCampaignAutoCollectedRewardMessage.
        return ((VipCampaignAutoCollectedRewardMessage)Message).Text;
    }

    /// <summary>
    /// Gets message text snippet.
    /// </summary>
    /// <param name="textMessage"> Message text. </param>
    /// <returns> Returns message text snippet. </returns>
    private string GetTextMessageSnippet(string textMessage)
    {
        // Longer texts are cut to the first 32 characters and given "...". A null text throws
        // here.
        if (textMessage.Length > TEXT_SNIPPET_LENGTH)
        {
            string subString = textMessage.Substring(0, TEXT_SNIPPET_LENGTH);
            return subString + "...";
        }

        return textMessage;
    }

    /// <summary>
    /// Hides the message and applies the action to it.
    /// </summary>
    private void ApplyMessage()
    {
        // The row is hidden before the action is applied and the inbox is refreshed.
        gameObject.SetActive(false);
        Message.ApplyAction();
        inboxView.Refresh();
    }

    /// <summary>
    /// Displays the confirmation popup with the message text.
    /// </summary>
    private void ShowMessagePreview()
    {
        string title = Loc.GetTranslation("Social", "INBOX");
        string text = GetText();
        string confirmTitle = Loc.GetTranslation("Social", "InboxPopupRogerButton");

        PopupManager.ShowActionConfirmationDialog(
            title,
            text,
            confirmTitle,
            result =>
            {
                // Closing the dialog in any way other than confirming leaves the message in place.
                if (result == DialogResult.Confirmed)
                {
                    ApplyMessage();
                }
            },
            ConfirmPopupIcon.Alert,
            false);
    }

    /// <summary>
    /// Read button callback.
    /// </summary>
    private void ReadButton_Click()
    {
        ShowMessagePreview();
    }

    #endregion
}
