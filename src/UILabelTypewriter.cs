using System;
using UnityEngine;

/// <summary>
/// Types a text into a label a few characters at a time, as if it were being typed, and tells
/// when the whole text is written.
/// </summary>
public sealed class UILabelTypewriter : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label the text is typed into; the one on this object when empty.")]
    private UILabel label;

    [SerializeField]
    [Tooltip("Characters typed per second.")]
    private float charsPerSeconds = 20f;

    private float defaultCharsPerSeconds;
    private string text = string.Empty;
    private float typedChars;

    /// <summary>
    /// Raised when the whole text is written, whether typed to the end or finished at once.
    /// </summary>
    public event Action FinishedTyping;

    /// <summary>
    /// Gets or sets the characters typed per second.
    /// </summary>
    public float CharsPerSeconds
    {
        get { return this.charsPerSeconds; }
        set { this.charsPerSeconds = value; }
    }

    /// <summary>
    /// Gets a value indicating whether a text is being typed.
    /// </summary>
    public bool IsTyping { get; private set; }

    private UILabel Label
    {
        get
        {
            if (this.label == null)
            {
                this.label = GetComponent<UILabel>();
            }

            return this.label;
        }
    }

    private void Awake()
    {
        this.defaultCharsPerSeconds = this.charsPerSeconds;
    }

    private void Update()
    {
        if (!this.IsTyping)
        {
            return;
        }

        this.typedChars += this.charsPerSeconds * Time.deltaTime;
        if (this.typedChars >= this.text.Length)
        {
            this.FinishTyping();
        }
        else
        {
            this.Label.text = this.text.Substring(0, (int)this.typedChars);
        }
    }

    /// <summary>
    /// Starts typing the text from its first character.
    /// </summary>
    /// <param name="textToType">The text to type.</param>
    public void StartTyping(string textToType)
    {
        this.text = textToType ?? string.Empty;
        this.typedChars = 0f;
        this.Label.text = string.Empty;
        this.IsTyping = true;

        if (this.text.Length == 0 || this.charsPerSeconds <= 0f)
        {
            this.FinishTyping();
        }
    }

    /// <summary>
    /// Writes the rest of the text at once; does nothing when no text is being typed.
    /// </summary>
    public void FinishTyping()
    {
        if (!this.IsTyping)
        {
            return;
        }

        this.IsTyping = false;
        this.Label.text = this.text;

        Action handler = this.FinishedTyping;
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Stops typing without telling anybody, clears the label and gives the speed its initial
    /// value back.
    /// </summary>
    public void ResetTypingParameters()
    {
        this.IsTyping = false;
        this.text = string.Empty;
        this.typedChars = 0f;
        this.Label.text = string.Empty;

        if (this.defaultCharsPerSeconds > 0f)
        {
            this.charsPerSeconds = this.defaultCharsPerSeconds;
        }
    }
}
