using System.Globalization;
using UnityEngine;

/// <summary>
/// Message view for VIP campaign stage update action.
/// </summary>
public sealed class VipCampaignStageUnlockedMessageView : InboxMessageView
{
    #region Fields

    /// <summary>
    /// Button for accepting the VIP campaign stage unlock action.
    /// </summary>
    [SerializeField]
    [Tooltip("Button which triggers opening of pop-up showing new available VIP campaign stage.")]
    private UIEventButton applyButton;

    /// <summary>
    /// Label showing the number of the message in inbox.
    /// </summary>
    [SerializeField]
    [Tooltip("Label showing the number of the message in inbox.")]
    private UILabel numberLabel;

    #endregion

    #region Monobehaviour callbacks

    /// <summary>
    /// Awake callback.
    /// </summary>
    private void Awake()
    {
        applyButton.Click += ApplyButton_Click;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes view with inbox message object.
    /// </summary>
    /// <param name="inboxView"> Inbox view which is the owner of this message. </param>
    /// <param name="inboxMessage"> Inbox message object. </param>
    public override void Initialize(InboxView inboxView, InboxMessage inboxMessage)
    {
        // The inbox view is not stored; this view never refreshes the inbox itself.
        Initialize(inboxMessage);
    }

    /// <summary>
    /// Sets inbox item number.
    /// </summary>
    /// <param name="index"> Message index. </param>
    /// <returns> True in case of success. </returns>
    public override bool TrySetIndex(int index)
    {
        IsEven = index % 2 == 0;
        numberLabel.text = index.ToString(CultureInfo.InvariantCulture);

        return true;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Applies message and closes active popups.
    /// </summary>
    private void ApplyMessageAction()
    {
        // The action is applied before the popups are hidden, from the callback of the stage
        // popup.
        Message.ApplyAction();
        PopupManager.HideActivePopups();
    }

    /// <summary>
    /// Pop-upe button click callback.
    /// </summary>
    private void ApplyButton_Click()
    {
        // ApplyMessageAction is handed over as a callback and runs only when the stage popup
        // invokes it.
        PopupManager.ShowCurrentVipCampaignStage(ApplyMessageAction);
    }

    #endregion
}
