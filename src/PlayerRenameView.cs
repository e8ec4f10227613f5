/*
 * Drives renaming the player's army. A button starts text entry, the entered name is validated
 * through the bound PlayerName, and on success a confirmation dialog follows, free or priced. The
 * label refreshes when the name's Changed event fires. Each asynchronous step shows the progress
 * HUD, and the matching completion, cancel or validation callback hides it. SetPlayerName must run
 * before the button is used, because validation, pricing and the event handlers all go through the
 * bound playerName.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class PlayerRenameView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label visualizing the name of the army.")]
    private UILabel nameLabel;

    [Tooltip("Button initiating the army rename.")]
    [SerializeField]
    private UIEventButton startRenameButton;

    [SerializeField]
    [Tooltip("Object responsible for handling input on the native touch-screen keyboard of device.")]
    private TouchScreenKeyboardInput touchScreenInput;

    /// <summary>
    /// The bound model is null until SetPlayerName and again after Clean, which is how Clean knows
    /// whether handlers are attached.
    /// </summary>
    private PlayerName playerName;

    private void Awake()
    {
        startRenameButton.Click += StartRenameButton_Click;

        touchScreenInput.InputDone += TouchScreenInput_InputDone;
        touchScreenInput.InputCanceled += TouchScreenInput_InputCanceled;
    }

    private void OnDestroy()
    {
        Clean();
    }

    public void SetPlayerName(PlayerName playerName)
    {
        // Detaching from the previous instance first keeps a rebind from leaving old handlers
        // subscribed or doubling them on the same instance.
        Clean();
        this.playerName = playerName;
        nameLabel.text = playerName.Value;
        AddEventHandlers();
    }

    private void Clean()
    {
        if (playerName != null)
        {
            RemoveEventHandlers();
            playerName = null;
        }
    }

    private void AddEventHandlers()
    {
        playerName.Changed += PlayerName_Changed;
        playerName.Validated += PlayerName_Validated;
    }

    private void RemoveEventHandlers()
    {
        playerName.Changed -= PlayerName_Changed;
        playerName.Validated -= PlayerName_Validated;
    }

    private void StartInput()
    {
        // Devices with a native keyboard get it with an empty start value, and the HUD stays shown
        // until input ends. Other devices fall back to an in-game input popup.
        if (touchScreenInput.IsSupported)
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            touchScreenInput.StartInput(
                string.Empty,
                TouchScreenKeyboardType.Default,
                UIInputValidation.ValidateToPrevious);
        }
        else
        {
            ShowInputPopup();
        }
    }

    private void ValidateName(string name)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        // Trimmed here because the popup path passes the raw text; the keyboard path has already
        // trimmed it.
        playerName.Validate(name.Trim());
    }

    private void ChangeName(string newName)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        playerName.Change(newName);
    }

    private void ShowRenameConfirmationPopup(string newName)
    {
        // The price is read once before the dialog opens. The Ok callback uses this captured value
        // for both the dialog choice and analytics.
        var changeNamePrice = playerName.NameChangePrice;
        var title = Loc.GetTranslation("PopupConfirm", "ChangeArmyNameTitle");
        var text = Loc.GetTranslation("PopupConfirm", "ChangeArmyNameText");
        var message = string.Format(text, newName);
        System.Action<DialogResult> action = result =>
        {
            if (result == DialogResult.Ok)
            {
                var renameType = AnalyticLogger.RenameType.Free;
                // A non-zero price logs coins spent and marks the rename as paid. A zero price
                // logs a free rename with the same amount.
                if (changeNamePrice != Money.Zero)
                {
                    AnalyticLogger.LogCoinsSpent(AnalyticLogger.CoinsSpentReason.ArmyRename, changeNamePrice.Real);
                    renameType = AnalyticLogger.RenameType.Paid;
                }

                AnalyticLogger.LogArmyRename(renameType, changeNamePrice.Real);
                ChangeName(newName);
            }
        };

        if (changeNamePrice == Money.Zero)
        {
            var confirmButtonText = Loc.GetTranslation("PopupConfirm", "YesButton");
            PopupManager.ShowActionConfirmationDialog(title, message, confirmButtonText, action, ConfirmPopupIcon.Alert, false);
        }
        else
        {
            PopupManager.ShowPriceConfirmationDialog(title, message, Price.FromMoney(changeNamePrice), action, ConfirmPopupIcon.Alert, false);
        }
    }

    private void ShowInputPopup()
    {
        var title = "CHANGE NAME";
        var messageTxt = "Wag1, bro! Enter new name.";
        var resultText = Loc.GetTranslation("PopupSettings", "ChangeNameButton");

        PopupManager.ShowInputPopup(
            title,
            messageTxt,
            resultText,
            string.Empty,
            (result) => ValidateName(result),
            UIInputValidation.Validate);
    }

    private void ShowWrongNameSpecifiedHint()
    {
        var text = Loc.GetTranslation("Hints", "WrongNameSpecified");
        Singleton<UIHintController>.Instance.ShowHint(text, Color.red);
    }

    private void StartRenameButton_Click()
    {
        StartInput();
    }

    /// <summary>
    /// Empty or whitespace-only input shows the wrong-name hint without calling validation, so the
    /// HUD is not shown again.
    /// </summary>
    private void TouchScreenInput_InputDone(string inputResult)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        inputResult = inputResult.Trim();
        if (string.IsNullOrEmpty(inputResult))
        {
            ShowWrongNameSpecifiedHint();
        }
        else
        {
            ValidateName(inputResult);
        }
    }

    private void TouchScreenInput_InputCanceled()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }

    private void PlayerName_Validated(NameValidatedEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        if (e.IsValid)
        {
            ShowRenameConfirmationPopup(e.ResultName);
        }
        else
        {
            ShowWrongNameSpecifiedHint();
        }
    }

    private void PlayerName_Changed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        nameLabel.text = playerName.Value;
    }
}
