using System;
using UnityEngine;

/// <summary>
/// Presents such pop-up, which covers the case of following situation: once player was task to take the decision, having two options, while the selection of the second option usually is going to result in closing of the application.
/// </summary>
public sealed class PopupOptionSelection : Popup
{
    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UILabel textLabel;

    [SerializeField]
    private PopupOptionView option1View;

    [SerializeField]
    private PopupOptionView option2View;

    /// <summary>
    /// Callback which will be executed after user's interaction in this pop-up. Possible the service will be disposed earlier than user close the pop-up.
    /// </summary>
    private Action onPopupHide;

    private void Start()
    {
        option1View.Selected += OptionView_Selected;
        option2View.Selected += OptionView_Selected;
    }

    /// <summary>
    /// Applies the selection options.
    /// </summary>
    /// <param name="title">The title of pop-up window.</param>
    /// <param name="text">The message to display.</param>
    /// <param name="option1">The first option.</param>
    /// <param name="option2">The second option.</param>
    /// <param name="onCancel">Callback which will be executed after user's interaction in this pop-up. Possible the service will be disposed earlier than user close the pop-up.</param>
    public void Setup(string title, string text, PopupOptionInfo option1, PopupOptionInfo option2, Action onCancel)
    {
        SetCaption(title);
        // The callback runs only when the pop-up is closed without choosing an option, since
        // OptionView_Selected clears it first.
        onPopupHide = onCancel;

        icon.SetSpritePicture("AlertPopupSign");

        textLabel.text = text;

        option1View.Setup(option1);
        option2View.Setup(option2);

        // The height is recalculated after the text and options are set, because their content
        // changes the layout.
        PopupResizer.UpdatePopupHeight();
    }

    public override void Hide()
    {
        // Cancel runs before the base hide, so a close by any path other than an option counts as
        // a cancel.
        Cancel();
        base.Hide();
    }

    private void OptionView_Selected()
    {
        // Clearing the cancel callback first keeps the following Hide from reporting a cancel.
        onPopupHide = null;
        Hide();
    }

    private void Cancel()
    {
        if (onPopupHide != null)
        {
            Action tmp = onPopupHide;
            onPopupHide = null;
            tmp();
        }
    }
}
