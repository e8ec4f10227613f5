using System;
using Dranera.Unity.Common.Core;
using UnityEngine;

/// <summary>
/// Represents a content for notification pop-up window with title, message and button.
/// </summary>
public sealed class PopupNotification : Popup
{
    [Tooltip("Button, which approves the network connection attempt.")]
    [SerializeField]
    private UIEventButton acceptButton;

    [Tooltip("Label, which displays the button text.")]
    [SerializeField]
    private UILabel buttonLabel;

    [Tooltip("Label, which displays the message, describing the reason of the connection lost.")]
    [SerializeField]
    private UILabel messageLabel;

    [Tooltip("Icon in the corner of pop-up, representing the popup topic.")]
    [SerializeField]
    private UISprite popupIcon;

    /// <summary>
    /// Callback which will be executed after user's interaction in this pop-up. Possible the service will be disposed earlier than user close the pop-up.
    /// </summary>
    private Action onClose;

    /// <summary>
    /// When false, the pop-up stays open and the accept button runs the callback at each press.
    /// </summary>
    private bool closeAfterProcessing;

    protected override void Awake()
    {
        base.Awake();
        acceptButton.Click += AcceptButton_Click;
    }

    /// <summary>
    /// Displays pop-up with specified message and title.
    /// </summary>
    /// <param name="title">Title of the pop-up.</param>
    /// <param name="message">Text to display.</param>
    /// <param name="buttonText">Text for close button.</param>
    /// <param name="onClose">Callback which will be executed after user's interaction in this pop-up. Possible the service will be disposed earlier than user close the pop-up.</param>
    /// <param name="closeAfterProcessing">True for closing popup after click on button.</param>
    public void Show(string title, string message, string buttonText, Action onClose = null, bool closeAfterProcessing = true)
    {
        // The alert sign at scale 1 is the default icon when no icon settings are given.
        var defaultIconSettings = new SpriteSettings("AlertPopupSign", 1f);

        Show(defaultIconSettings, title, message, buttonText, onClose, closeAfterProcessing);
    }

    /// <summary>
    /// Displays pop-up with specified message and title.
    /// </summary>
    /// <param name="iconSettings">Icon displayed in the corner of pop-up, representing the popup topic.</param>
    /// <param name="title">Title of the pop-up.</param>
    /// <param name="message">Text to display.</param>
    /// <param name="buttonText">Text for close button.</param>
    /// <param name="onClose">Callback which will be executed after user's interaction in this pop-up. Possible the service will be disposed earlier than user close the pop-up.</param>
    /// <param name="closeAfterProcessing">True for closing popup after click on button.</param>
    public void Show(SpriteSettings iconSettings, string title, string message, string buttonText, Action onClose = null, bool closeAfterProcessing = true)
    {
        popupIcon.SetSpritePicture(iconSettings.Name);
        popupIcon.SetWidgetScale(iconSettings.DimensionsScale);

        SetCaption(title);
        messageLabel.text = message;
        buttonLabel.text = buttonText;

        // Any callback still pending from an earlier Show is overwritten without being invoked.
        this.onClose = onClose;
        this.closeAfterProcessing = closeAfterProcessing;

        Show();
    }

    public override void Hide()
    {
        // The guard makes onClose run once per showing, even if Hide is called again.
        if (IsActive)
        {
            base.Hide();
            OnClose();
        }
    }

    private void OnClose()
    {
        // The field is cleared before the call, so a callback that reopens this pop-up keeps its
        // new callback.
        if (onClose != null)
        {
            Action tmp = onClose;
            onClose = null;
            tmp();
        }
    }

    /// <summary>
    /// Called after use pressed acceptButton; a pop-up that stays open runs its callback at each press.
    /// </summary>
    private void AcceptButton_Click()
    {
        if (closeAfterProcessing)
        {
            Hide();
        }
        else if (onClose != null)
        {
            onClose();
        }
    }
}
