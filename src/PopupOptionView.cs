using System;
using UnityEngine;

/// <summary>
/// One option button of an option pop-up: it shows the option's text and color, runs the option's
/// action when tapped and tells that it was selected.
/// </summary>
public sealed class PopupOptionView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Button of the option.")]
    private UIEventButton button;

    [SerializeField]
    [Tooltip("Label with the text of the option.")]
    private UILabel label;

    private PopupOptionInfo option;

    /// <summary>
    /// Raised after the option's action ran.
    /// </summary>
    public event Action Selected;

    private void Awake()
    {
        this.button.Click += this.Button_Click;
    }

    /// <summary>
    /// Shows the option.
    /// </summary>
    /// <param name="optionInfo">The text, color and action of the option.</param>
    public void Setup(PopupOptionInfo optionInfo)
    {
        if (optionInfo == null)
        {
            throw new ArgumentNullException("optionInfo");
        }

        this.option = optionInfo;
        this.label.text = optionInfo.Shorthand;
        this.button.defaultColor = optionInfo.ButtonColor;
    }

    private void Button_Click()
    {
        if (this.option != null && this.option.Action != null)
        {
            this.option.Action();
        }

        Action handler = this.Selected;
        if (handler != null)
        {
            handler();
        }
    }
}
