/*
 * Drives the stage reward popup. ShowReward stores the stage, shows its reward and whether it can
 * be collected, and decides whether the optional bonus panel appears next to an offset main
 * reward. A collect tap first tries a gold advertisement; if none is shown, Collect shows the
 * progress HUD, subscribes to the stage's result events and asks the stage to collect. Either
 * result hides the HUD, unsubscribes and raises RewardCollectFinished, and a success also plays
 * the collect effects. A context-menu debug path shows a fixed sample reward.
 */
using Dranera.PocketTroopers.Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipCampaignStageRewardPresenter : MonoBehaviour
{
	[SerializeField]
	[Tooltip("Object responsible for layout of views.")]
	private VipCampaignStageRewardPopupLayout viewLayout;

	[SerializeField]
	[Tooltip("View responsible for visualization of info about reward.")]
	private VipCampaignStageRewardView view;

	[SerializeField]
	[Tooltip("View responsible for visualizing of the optional reward for the campaign completion.")]
	private VipCampaignOptionalRewardView optionalRewardView;

	[Tooltip("Pivot of collecting FX of the optional VIP reward.")]
	[SerializeField]
	private Transform optionalVipRewardCollectFxPivot;

	/// <summary>
	/// Set by ShowReward; Collect and the result handlers dereference it, so ShowReward must run
	/// first.
	/// </summary>
	private VipCampaignStage vipCampaignStage;

	public event Action RewardCollectFinished;

	private VipCampaignChain VipCampaignChain
	{
		get
		{
			return GameContext.Game.Player.VipCampaignChain;
		}
	}

	private void Awake()
	{
		view.CollectButtonTap += View_CollectButtonTap;
	}

	public void ShowReward(VipCampaignStage vipCampaignStage)
	{
		this.vipCampaignStage = vipCampaignStage;
		view.Show(vipCampaignStage.StageReward.Reward, vipCampaignStage.CanRewardBeCollected);
		ShowOptionalRewardView(vipCampaignStage);
	}

	private void AddEventHandlers()
	{
		vipCampaignStage.RewardCollectFailed += VipCampaignStage_RewardCollectFailed;
		vipCampaignStage.RewardCollected += VipCampaignStage_RewardCollected;
	}

	private void RemoveEventHandlers()
	{
		vipCampaignStage.RewardCollectFailed -= VipCampaignStage_RewardCollectFailed;
		vipCampaignStage.RewardCollected -= VipCampaignStage_RewardCollected;
	}

	private void ShowOptionalRewardView(VipCampaignStage vipCampaignStage)
	{
		var vipCampaign = VipCampaignChain.GetCampaignContainingStage(vipCampaignStage);
		// The bonus is shown only for an activated campaign whose bonus is available, and only
		// when the popup is for that campaign's last stage.
		var showBonusReward = vipCampaign.IsActivated && vipCampaign.IsBonusRewardAvailable && vipCampaign.LastStage == vipCampaignStage;

		if (showBonusReward)
		{
			viewLayout.OffsetMainReward();
			optionalRewardView.Show(vipCampaign.CompletedStagesCount, vipCampaign.MinCampaignDurationDays,
				vipCampaign.BonusVipSubscriptionId);
		}
		else
		{
			viewLayout.CenterMainReward();
			optionalRewardView.Hide();
		}
	}

	private void Collect()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		// Handlers are attached just before the request and removed in FinishRewardCollect, so
		// each collect attempt adds and removes them once.
		AddEventHandlers();
		vipCampaignStage.CollectReward();
	}

	private void VisualizeRewardCollect(PlayerReward playerReward)
	{
		RewardCollectVisualizationSettings visualizationSettings = view.GetRewardCollectVisualizationSettings();
		LazyPersistentSingleton<RewardCollectVisualization>.Instance.VisualizeCollect(playerReward, visualizationSettings);

		// The subscription effect plays only when the bonus panel is on screen.
		if (optionalRewardView.IsVisible)
		{
			var fxVisualizationSettings = new RewardComponentFxVisualizationSettings(optionalVipRewardCollectFxPivot.position,
				PlayerRewardComponent.VipSubscripton, 1);
			LazyPersistentSingleton<VipSubscriptionRewardCollectVisualization>.Instance.ShowCollectFx(fxVisualizationSettings);
		}
	}

	private void FinishRewardCollect()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		RemoveEventHandlers();
		OnRewardCollectFinished();
	}

	/// <summary>
	/// Only rewards with real money above zero reach the advertisement call. When it returns true,
	/// collection is not started here.
	/// </summary>
	private bool TryShowAdvertisement()
	{
		var reward = vipCampaignStage.StageReward.Reward;

		return reward.Money.Real > 0
			&& LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseVipCampaignStageRewardBenefit(reward);
	}

	private void View_CollectButtonTap()
	{
		if (!TryShowAdvertisement())
		{
			Collect();
		}
	}

	private void VipCampaignStage_RewardCollected(PlayerReward playerReward)
	{
		// Visualization runs before FinishRewardCollect raises RewardCollectFinished.
		VisualizeRewardCollect(playerReward);
		FinishRewardCollect();
	}

	private void VipCampaignStage_RewardCollectFailed()
	{
		FinishRewardCollect();
	}

	private void OnRewardCollectFinished()
	{
		var handler = RewardCollectFinished;

		if (handler != null)
		{
			handler();
		}
	}

	#region debug
	/// <summary>
	/// Editor context-menu action that shows a fixed sample reward and the bonus panel without
	/// touching any stage.
	/// </summary>
	[ContextMenu("Debug")]
	private void ShowRewardDebug()
	{
		Debug.Log("Setup debug");
		PlayerReward reward;

		reward = new PlayerReward
		{
			SkillPoints = 100,
			VipSubscriptionId = "VipSubscription1"
		};

		reward.Skills.Add(new List<SkillData>
		{
			new SkillData { Name = SkillName.Gold, IsBroken = false, Value = 8 },
			new SkillData { Name = SkillName.Grenade, IsBroken = false, Value = 8 }
		});

		reward.Skills.Add(new List<SkillData>
		{
			new SkillData { Name = SkillName.Gold, IsBroken = false, Value = 8 }
		});

		// Removing both handlers before adding the debug one leaves exactly one debug handler and
		// no real one, even when the action runs repeatedly.
		view.CollectButtonTap -= View_CollectButtonTap;
		view.CollectButtonTap -= View_CollectButtonTapDebug;
		view.CollectButtonTap += View_CollectButtonTapDebug;
		view.Show(reward, true);

		viewLayout.OffsetMainReward();
		optionalRewardView.Show(7, 7, "VipSubscription1");
	}

	private void View_CollectButtonTapDebug()
	{
		// The real collect handler is attached again, and the sample reward is then visualized
		// without any collection request.
		view.CollectButtonTap += View_CollectButtonTap;
		PlayerReward reward;

		reward = new PlayerReward
		{
			SkillPoints = 100,
			VipSubscriptionId = "VipSubscription1"
		};

		reward.Skills.Add(new List<SkillData>
		{
			new SkillData { Name = SkillName.Gold, IsBroken = false, Value = 8 },
			new SkillData { Name = SkillName.Grenade, IsBroken = false, Value = 8 }
		});

		reward.Skills.Add(new List<SkillData>
		{
			new SkillData { Name = SkillName.Gold, IsBroken = false, Value = 8 }
		});

		VisualizeRewardCollect(reward);
	}

	#endregion

}
