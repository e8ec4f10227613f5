/*
 * Handles the reset-training and delete buttons for the soldier given by SetSoldier. Each click
 * checks the soldier's state and either refuses with a hint or asks for confirmation. Confirmed
 * actions show the ProgressHUD and call Army. The SoldierDeleted or SoldierTrainingsReseted event
 * then hides the HUD, and the latter also reopens the training popup for the held soldier.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SoldierSettingsPresenter : MonoBehaviour
{
	[SerializeField]
	private UIEventButton resetTrainingButton;

	[SerializeField]
	private UIEventButton deleteSoldierButton;

	private Soldier soldier;

	/// <summary>
	/// True when the army has exactly one soldier; the delete button then refuses with a hint.
	/// </summary>
	private bool IsLastSoldier
	{
		get
		{
			return Army.Soldiers.Length == 1;
		}
	}

	private Army Army
	{
		get
		{
			return GameContext.Game.Player.Army;
		}
	}

	private void Start()
	{
		resetTrainingButton.Click += ResetTrainingButton_Click;
		deleteSoldierButton.Click += DeleteSoldierButton_Click;
		Army.SoldierDeleted += Army_SoldierDeletedSucceeded;
		Army.SoldierTrainingsReseted += Army_SoldierTrainingsReseted;
	}

	private void OnDestroy()
	{
		Army.SoldierDeleted -= Army_SoldierDeletedSucceeded;
		Army.SoldierTrainingsReseted -= Army_SoldierTrainingsReseted;
	}

	public void SetSoldier(Soldier soldier)
	{
		this.soldier = soldier;
	}

	public void ResetSoldier()
	{
		soldier = null;
	}

	private void ShowResetSoldierTrainingConfirmPopup()
	{
		// A missing FirstTrainReset entry means no reset has been confirmed yet; the entry is
		// written only on OK, so cancelling keeps the first-reset text.
		bool isFirstReset = string.IsNullOrEmpty(PlayerPrefs.GetString("FirstTrainReset", string.Empty));
		string title = Loc.GetTranslation("MilitaryBase", "ResetTrainingPopupTitle");
		string key = ((!isFirstReset) ? "ResetTrainingPopupText" : "FirstResetTrainingPopupText");
		string text = Loc.GetTranslation("MilitaryBase", key);
		Action<DialogResult> confirmDialogResultDelegate = delegate(DialogResult result)
		{
			if (result == DialogResult.Ok)
			{
				PlayerPrefs.SetString("FirstTrainReset", "FirstTrainReset");
				ResetSoldierTraining();
			}
		};
		// A zero price uses a plain Yes dialog; otherwise the price dialog shows the cost, and
		// both are routed to the same OK handler.
		Price trainingsResetPrice = Army.GetTrainingsResetPrice(soldier.Id);
		if (trainingsResetPrice.IsZero)
		{
			string buttonText = Loc.GetTranslation("PopupConfirm", "YesButton");
			PopupManager.ShowActionConfirmationDialog(title, text, buttonText, confirmDialogResultDelegate, ConfirmPopupIcon.Alert, false);
		}
		else
		{
			PopupManager.ShowPriceConfirmationDialog(title, text, trainingsResetPrice, confirmDialogResultDelegate, ConfirmPopupIcon.Alert, false);
		}
	}

	private void ShowDeleteSoldierConfirmPopup()
	{
		Action<DialogResult> resultHandler = delegate(DialogResult result)
		{
			if (result == DialogResult.Ok)
			{
				DeleteShowingSoldier();
			}
		};
		string title = Loc.GetTranslation("PopupConfirm", "DissmisTitle");
		// The soldier's full name fills the translated text's first placeholder.
		string text = string.Format(Loc.GetTranslation("PopupConfirm", "DeleteSoldierText"), soldier.FullName);
		string buttonText = Loc.GetTranslation("MilitaryBase", "RETIREMENT_BUTTON");
		PopupManager.ShowActionConfirmationDialog(title, text, buttonText, resultHandler, ConfirmPopupIcon.Alert, true);
	}

	private void DeleteShowingSoldier()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		// The HUD stays up until SoldierDeleted arrives.
		Army.DeleteSoldier(soldier.Id);
	}

	private void ResetSoldierTraining()
	{
		Army.ResetSoldiersTraining(soldier.Id);
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
	}

	private void ResetTrainingButton_Click()
	{
		// Checks run in order. A soldier whose next training is the first has nothing to reset;
		// then training and healing soldiers are refused. For example, next training 3 while
		// healing gives the healing hint.
		if (soldier.NextTrainingNumber == 1)
		{
			string hintText = Loc.GetTranslation("Hints", "NoTrainingsToReset");
			Singleton<UIHintController>.Instance.ShowHint(hintText, Color.white);
		}
		else if (soldier.State == SoldierState.Training)
		{
			string hintText = Loc.GetTranslation("Hints", "TrainigInProgressCannotReset");
			Singleton<UIHintController>.Instance.ShowHint(hintText, Color.white);
		}
		else if (soldier.State == SoldierState.Healing)
		{
			string hintText = Loc.GetTranslation("Hints", "HealingInProgressCannotReset");
			Singleton<UIHintController>.Instance.ShowHint(hintText, Color.white);
		}
		else
		{
			ShowResetSoldierTrainingConfirmPopup();
		}
	}

	private void DeleteSoldierButton_Click()
	{
		// For example, with 3 soldiers the confirmation opens; with 1, the red hint is shown
		// instead.
		if (!IsLastSoldier)
		{
			ShowDeleteSoldierConfirmPopup();
			return;
		}
		string translation = Loc.GetTranslation("Hints", "CantDeleteLastTrooper");
		Singleton<UIHintController>.Instance.ShowHint(translation, Color.red);
	}

	private void Army_SoldierDeletedSucceeded()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
	}

	private void Army_SoldierTrainingsReseted(Soldier resetSoldier)
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		// Reopens the training popup for the soldier held here after the reset completes.
		PopupManager.ShowTrainingPopup(soldier);
	}
}
