/*
 * Runs the VIP campaign map screen by linking the chain view, the selector that scrolls between
 * campaign maps, and the optional reward panel. SetupView fills the view from the player's
 * campaign chain and then starts the selector. The selector raises CampaignSelected during that
 * setup and on every later scroll, and the presenter then moves its StageRewardCollected
 * subscription to that campaign and shows or hides the optional reward. A successful login
 * rebuilds the screen without animation while the view is active, and it reuses the stored
 * rescanOnClose flag that the back button also passes on.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipCampaignPresenter : MonoBehaviour
{
	[Tooltip("Object visualizing the set of maps of the VIP campaign.")]
	[SerializeField]
	private VipCampaignChainView view;

	[Tooltip("Object switching between campaigns' maps.")]
	[SerializeField]
	private VipCampaignSelector vipCampaignSelector;

	[Tooltip("Object visualization an optional reward for VIP campaign.")]
	[SerializeField]
	private VipCampaignOptionalRewardInteractiveView optionalRewardView;

	/// <summary>
	/// Campaign whose StageRewardCollected event is currently subscribed; it stays null until the
	/// selector first raises CampaignSelected.
	/// </summary>
	private VipCampaign selectedVipCampaign;
	/// <summary>
	/// Stored by SetupView, forwarded to opponent selection when leaving, and reused when a login
	/// triggers a rebuild.
	/// </summary>
	private bool rescanOnClose;

	private VipCampaignChain CampaignChain
	{
		get
		{
			return GameContext.Game.Player.VipCampaignChain;
		}
	}

	private AuthorizationController AuthorizationController
	{
		get
		{
			return GameContext.Game.AuthorizationController;
		}

	}

	private void Awake()
	{
		view.BackButtonTap += View_BackButtonTap;
		vipCampaignSelector.CampaignSelected += VipCampaignSelector_CampaignSelected;
		AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
		// The optional reward panel starts hidden until a campaign selection decides whether it
		// applies.
		optionalRewardView.Hide(false);
	}

	private void OnDestroy()
	{
		// Detaches from the game-wide authorization controller, which outlives this component, so
		// a destroyed presenter is no longer called on login.
		AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;

		if (selectedVipCampaign != null)
		{
			selectedVipCampaign.StageRewardCollected -= SelectedVipCampaign_StageRewardCollected;
		}
	}

	public void SetupView(bool showAnimated, bool rescanOnClose)
	{
		// The view is filled before the selector is set up, because vipCampaignSelector.Setup
		// raises CampaignSelected synchronously and that handler expects the view to be ready.
		view.SetupView(CampaignChain.Campaigns, CampaignChain.Count);
		this.rescanOnClose = rescanOnClose;
		vipCampaignSelector.Setup(showAnimated);
	}

	public void ShowOpponentSelection()
	{
		MenuScreensController.MilitaryBase.ShowOpponentSelection(rescanOnClose);
	}

	private void TryShowOptionalRewardView(VipCampaign vipCampaign)
	{
		// Reference check: the panel applies only to the chain's current campaign, so scrolling to
		// any other map hides it.
		var isSelectedCampaignCurrent = ReferenceEquals(CampaignChain.CurrentCampaign, vipCampaign);

		if (isSelectedCampaignCurrent && CanShowOptionalReward(vipCampaign))
			optionalRewardView.ShowReward(vipCampaign);
		else
			optionalRewardView.Hide(true);
	}

	/// <summary>
	/// Returns true whenever the bonus reward is available. Otherwise it returns false once the
	/// bonus has been collected; if not, it returns true only when the current stage is the stage
	/// that GetFirstStageLateToComplete returns and the player has not stored the hidden flag.
	/// </summary>
	private bool CanShowOptionalReward(VipCampaign vipCampaign)
	{
		if (!vipCampaign.IsBonusRewardAvailable)
		{
			if (vipCampaign.IsBonusRewardCollected)
				return false;

			var firstNotCompletedStage = vipCampaign.GetFirstStageLateToComplete();
			var isFirstNotCompleted = ReferenceEquals(vipCampaign.CurrentStage, firstNotCompletedStage);
			var isHidden = AuthorizedPlayerPrefs.GetBool("IsVipCampaignOptionalRewardHidden");
			return isFirstNotCompleted && !isHidden;
		}

		return true;
	}

	/// <summary>
	/// The previous campaign is unsubscribed first, so at most one campaign raises
	/// StageRewardCollected into this presenter; the new campaign must not be null.
	/// </summary>
	private void UpdateSelectedVipCampaign(VipCampaign newSelectedVipCampaign)
	{
		if (selectedVipCampaign != null)
		{
			selectedVipCampaign.StageRewardCollected -= SelectedVipCampaign_StageRewardCollected;
		}

		selectedVipCampaign = newSelectedVipCampaign;
		selectedVipCampaign.StageRewardCollected += SelectedVipCampaign_StageRewardCollected;
	}

	private void View_BackButtonTap()
	{
		ShowOpponentSelection();
	}

	private void VipCampaignSelector_CampaignSelected(VipCampaign vipCampaign)
	{
		UpdateSelectedVipCampaign(vipCampaign);
		TryShowOptionalRewardView(vipCampaign);
	}

	private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
	{
		// Rebuilds only while the view is active in the hierarchy, and without animation.
		if (view.gameObject.activeInHierarchy)
			SetupView(false, rescanOnClose);

	}

	/// <summary>
	/// A collected stage reward can change the outcome of CanShowOptionalReward, so the panel is
	/// evaluated again for the same campaign.
	/// </summary>
	private void SelectedVipCampaign_StageRewardCollected()
	{
		TryShowOptionalRewardView(selectedVipCampaign);
	}

}
