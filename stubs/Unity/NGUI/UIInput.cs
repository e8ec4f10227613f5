// Stand-in for NGUI's UIInput (a text field: keeps its value, raises onChange and onSubmit).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A text field: keeps its text, checks typed characters with onValidate and raises onChange and onSubmit.
/// </summary>
public class UIInput : MonoBehaviour
{
    /// <summary>
    /// Checks a typed character: answers the character to insert, or 0 to refuse it.
    /// </summary>
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>
    /// The field whose event is being raised.
    /// </summary>
    public static UIInput current;

    /// <summary>
    /// The label showing the text.
    /// </summary>
    public UILabel label;

    /// <summary>
    /// Checks each typed character.
    /// </summary>
    public OnValidate onValidate;

    /// <summary>
    /// Raised when the user submits the text.
    /// </summary>
    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    /// <summary>
    /// Raised after the text has changed.
    /// </summary>
    public List<EventDelegate> onChange = new List<EventDelegate>();

    /// <summary>
    /// Whether the on-screen keyboard hides its own input line.
    /// </summary>
    public bool hideInput;

    /// <summary>
    /// Maximum number of characters (0: no limit).
    /// </summary>
    public int characterLimit;

    [SerializeField]

    private string inputValue = string.Empty;

    [SerializeField]

    private string defaultInputText = string.Empty;

    /// <summary>
    /// The text shown while the field is empty.
    /// </summary>
    public string defaultText
    {
        get { return this.defaultInputText; }
        set
        {
            this.defaultInputText = value ?? string.Empty;
            this.UpdateLabel();
        }
    }

    /// <summary>
    /// The field's text; setting a new text raises onChange.
    /// </summary>
    public string value
    {
        get { return this.inputValue; }
        set
        {
            string text = value ?? string.Empty;
            if (this.inputValue == text)
            {
                return;
            }

            this.inputValue = text;
            this.UpdateLabel();
            UIInput previous = current;
            current = this;
            EventDelegate.Execute(this.onChange);
            current = previous;
        }
    }

    /// <summary>
    /// Types text into the field character by character, as the keyboard does: each character goes through onValidate.
    /// </summary>
    public void Insert(string text)
    {
        string result = this.inputValue;
        foreach (char c in text ?? string.Empty)
        {
            if (this.characterLimit > 0 && result.Length >= this.characterLimit)
            {
                break;
            }

            char accepted = this.onValidate != null ? this.onValidate(result, result.Length, c) : c;
            if (accepted != 0)
            {
                result += accepted;
            }
        }

        this.value = result;
    }

    /// <summary>
    /// Submits the text, as the keyboard's return key does: raises onSubmit.
    /// </summary>
    public void Submit()
    {
        UIInput previous = current;
        current = this;
        EventDelegate.Execute(this.onSubmit);
        current = previous;
    }

    private void UpdateLabel()
    {
        if (this.label != null)
        {
            this.label.text = string.IsNullOrEmpty(this.inputValue) ? this.defaultInputText : this.inputValue;
        }
    }
}
