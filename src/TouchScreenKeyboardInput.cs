using System;
using UnityEngine;

/// <summary>
/// Asks the player for a text on the device's own keyboard, checks every change of the text and
/// tells when the player is done or cancels.
/// </summary>
public sealed class TouchScreenKeyboardInput : MonoBehaviour
{
    private TouchScreenKeyboard keyboard;
    private Func<string, string, string> validator;
    private string lastValidText;

    /// <summary>
    /// Raised with the typed text when the player is done.
    /// </summary>
    public event Action<string> InputDone;

    /// <summary>
    /// Raised when the player cancels the input.
    /// </summary>
    public event Action InputCanceled;

    /// <summary>
    /// Gets a value indicating whether the device has its own keyboard.
    /// </summary>
    public bool IsSupported
    {
        get { return TouchScreenKeyboard.isSupported; }
    }

    /// <summary>
    /// Gets a value indicating whether the keyboard is open.
    /// </summary>
    public bool IsInputInProgress
    {
        get { return this.keyboard != null; }
    }

    /// <summary>
    /// Opens the keyboard.
    /// </summary>
    /// <param name="initialText">The text the input starts with.</param>
    /// <param name="keyboardType">The kind of keyboard.</param>
    /// <param name="textValidator">Gets the last valid text and the typed text and returns the text to keep; null keeps any text.</param>
    public void StartInput(string initialText, TouchScreenKeyboardType keyboardType, Func<string, string, string> textValidator)
    {
        this.validator = textValidator;
        this.lastValidText = initialText ?? string.Empty;
        this.keyboard = TouchScreenKeyboard.Open(this.lastValidText, keyboardType, false, false, false);
    }

    private void Update()
    {
        if (this.keyboard == null)
        {
            return;
        }

        string text = this.keyboard.text ?? string.Empty;
        if (text != this.lastValidText)
        {
            string validText = this.validator != null ? this.validator(this.lastValidText, text) : text;
            if (validText != text)
            {
                this.keyboard.text = validText;
            }

            this.lastValidText = validText;
        }

        if (this.keyboard.wasCanceled)
        {
            this.keyboard = null;
            Action canceled = this.InputCanceled;
            if (canceled != null)
            {
                canceled();
            }
        }
        else if (this.keyboard.done)
        {
            this.keyboard = null;
            Action<string> done = this.InputDone;
            if (done != null)
            {
                done(this.lastValidText);
            }
        }
    }
}
