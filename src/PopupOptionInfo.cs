using System;
using UnityEngine;

/// <summary>
/// Used by a popup to identify its own action buttons.
/// </summary>
public sealed class PopupOptionInfo
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PopupOptionInfo"/> class.
    /// </summary>
    /// <param name="shorthand">The text which displayed on the button.</param>
    /// <param name="buttonColor">The color of the button.</param>
    public PopupOptionInfo(string shorthand, Color buttonColor)
    {
        // All values are fixed at construction and have no public setters.
        this.Shorthand = shorthand;
        this.ButtonColor = buttonColor;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PopupOptionInfo"/> class.
    /// </summary>
    /// <param name="shorthand">The text which displayed on the button.</param>
    /// <param name="buttonColor">The color of the button.</param>
    /// <param name="action">Action to perform while pressing this button.</param>
    public PopupOptionInfo(string shorthand, Color buttonColor, Action action)
        : this(shorthand, buttonColor)
    {
        // With the two-argument constructor, Action stays null, so callers must check it before
        // invoking.
        this.Action = action;
    }

    /// <summary>
    /// Gets an action to perform while pressing this button.
    /// </summary>
    public Action Action
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets a text which displayed on the button.
    /// </summary>
    public string Shorthand
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets a color of the button.
    /// </summary>
    public Color ButtonColor
    {
        get;
        private set;
    }
}
