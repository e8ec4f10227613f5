/*
 * Confirmation dialog that confirms only when the typed text exactly matches the captcha given to
 * Setup; a mismatch shows a red hint and keeps the dialog open.
 */
using UnityEngine;

public sealed class PopupConfirmWithCaptcha : PopupConfirm
{
    [SerializeField]
    [Tooltip("Input field where player must type in the captcha. ")]
    private UIInput captchaInput;

    private string confirmationText;

    public void Setup(string title, string text, string buttonText, string captcha, System.Action<DialogResult> onClose, ConfirmPopupIcon popupIcon = ConfirmPopupIcon.Alert, bool isCautionPopup = false)
    {
        Setup(title, text, buttonText, onClose, popupIcon, isCautionPopup);
        captchaInput.value = string.Empty;
        captchaInput.hideInput = false;
        // The typed text stays visible both in the field and above the touch screen keyboard.
        TouchScreenKeyboard.hideInput = false;
        confirmationText = captcha;
    }

    protected override void YesButton_Click()
    {
        if (CheckCaptcha())
        {
            SetDialogResult(DialogResult.Yes);
            Hide();
        }
        else
        {
            string wrongPasswordHintText = Loc.GetTranslation("Hints", "WrongPasswordSpecified");
            Singleton<UIHintController>.Instance.ShowHint(wrongPasswordHintText, Color.red);
        }
    }

    private bool CheckCaptcha()
    {
        // string.Equals is an ordinal, case-sensitive comparison, so "abc" does not match "ABC".
        return confirmationText.Equals(captchaInput.value);
    }
}
