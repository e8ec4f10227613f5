using System;
using UnityEngine;

public sealed class PopupInput : Popup
{
    /// <summary>
    /// Input field where player can type in smth.
    /// </summary>
    [SerializeField]
    [Tooltip("Input field where player can type in smth.")]
    private UIInput input;

    /// <summary>
    /// Label containing text describing popup's purpose.
    /// </summary>
    [SerializeField]
    [Tooltip("Label containing text describing popup's purpose.")]
    private UILabel textLabel;

    /// <summary>
    /// Button which submits the typed in text.
    /// </summary>
    [SerializeField]
    [Tooltip("Button which submits the typed in text.")]
    private UIEventButton submitButton;

    /// <summary>
    /// Label containing text describing the button's action.
    /// </summary>
    [SerializeField]
    [Tooltip("Label containing text describing the button's action.")]
    private UILabel buttonLabel;

    private Action<string> onSubmit;

    protected override void Awake()
    {
        base.Awake();
        submitButton.Click += SubmitButton_Click;
    }

    public void Setup(string title, string message, string buttonText, string initialTypedText, Action<string> onSubmit, UIInput.OnValidate inputValifation = null)
    {
        this.onSubmit = onSubmit;
        textLabel.text = message;
        input.value = initialTypedText;
        buttonLabel.text = buttonText;
        // A null validator clears any validation left by an earlier Setup.
        input.onValidate = inputValifation;
        SetCaption(title);
    }

    private void SubmitInput()
    {
        if (onSubmit != null)
        {
            onSubmit(input.value);
        }
    }

    private void SubmitButton_Click()
    {
        // The current text is submitted before hiding. If no callback was given, the popup just
        // closes.
        SubmitInput();
        Hide();
    }
}
