/*
 * Drives the nickname registration screen. Submitting the input field and clicking the register
 * button both raise RegistrationButtonTap with the trimmed nickname. Warnings are shown with a
 * shake animation. While the shake runs, the input and the button are disabled, and the iTween
 * completion callback re-enables them by calling a method name on this object.
 */
using System;
using UnityEngine;

public sealed class AuthorizationView : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField]
    private UILabel lblWarning;

    [SerializeField]
    private UIInput nicknameInput;

    [SerializeField]
    private UIEventButton registerButton;

    [SerializeField]
    private GameObject animatedElementsParent;

    [SerializeField]
    private float shakeAmplitude = 10f;

    [SerializeField]
    private float shakeDuration = 1f;
#pragma warning restore

    #region MonoBehaviour callbacks

    private void Start()
    {
        // Pressing submit in the input field takes the same path as a button click.
        EventDelegate.Add(this.nicknameInput.onSubmit, RegisterButton_Click);
        this.nicknameInput.onValidate = UIInputValidation.Validate;
        this.nicknameInput.defaultText = Loc.GetTranslation("Registration", "Army name");
    }

    private void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable means a disabled view raises no
        // taps. It also avoids adding a second handler each time the view is re-enabled.
        this.registerButton.Click += RegisterButton_Click;
    }

    private void OnDisable()
    {
        this.registerButton.Click -= RegisterButton_Click;
    }

    #endregion
    
    public event Action<string> RegistrationButtonTap;

    public void ShowWarning(string warning)
    {
        lblWarning.enabled = true;
        lblWarning.text = warning;
        AnimateWarning();
    }

    public void HideWarning()
    {
        this.lblWarning.enabled = false;
    }

    public void SetEnabledRegistrationButton(bool isEnabled)
    {
        this.registerButton.isEnabled = isEnabled;
    }

    private void BlockNameInput(bool toBlock)
    {
        this.nicknameInput.enabled = !toBlock;
    }

    private void AnimateWarning()
    {
        this.BlockNameInput(true);
        // This sets the component's enabled member, which is a different member from the isEnabled
        // set by SetEnabledRegistrationButton.
        this.registerButton.enabled = false;
        // The onComplete value is a method name that iTween calls on onCompleteTarget, so renaming
        // OnWarningAnimationFinished silently breaks the re-enable step.
        var args = iTween.Hash("x", this.shakeAmplitude, "time", this.shakeDuration, "onComplete", "OnWarningAnimationFinished", "onCompleteTarget", this.gameObject);
        iTween.ShakePosition(this.animatedElementsParent, args);
    }

    private void OnWarningAnimationFinished()
    {
        this.BlockNameInput(false);
        this.registerButton.enabled = true;
    }

    private void RegisterButton_Click()
    {
        // Only surrounding whitespace is removed; an empty result is still raised, and subscribers
        // must reject it.
        var nickname = this.nicknameInput.value.Trim();
        this.OnRegistrationButtonTap(nickname);
    }

    private void OnRegistrationButtonTap(string nickname)
    {
        var handler = this.RegistrationButtonTap;
        if (handler != null) {
            handler(nickname);
        }
    }
}
