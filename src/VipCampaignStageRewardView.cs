/*
 * Displays a stage reward: the generic reward view, the gold multiplier label, one name label per
 * skill icon, the VIP subscription duration, and either the collect button or the skip label.
 * Skill name labels are pooled: new ones are created from the prefab when there are more icons
 * than labels, surplus ones are hidden, and each one follows its icon's transform. Collect button
 * clicks are forwarded as CollectButtonTap.
 */
using Dranera.PocketTroopers.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipCampaignStageRewardView : MonoBehaviour
{
	[Tooltip("View responsible for visualization of any generic reward.")]
	[SerializeField]
	private RewardView rewardView;

	[Tooltip("Button triggering collection of reward.")]
	[SerializeField]
	private UIEventButton collectButton;

	[SerializeField]
	[Tooltip("Label which is visible in case if the reward cannot be collected at the moment.")]
	private GameObject skipLabel;

	[SerializeField]
	[Tooltip("Prefab of a label which will show the skill's name.")]
	private UILabel nameLabelPrefab;

	[Tooltip("Parent game object for all skill name labels.")]
	[SerializeField]
	private GameObject skillNameLabelsParent;

	[Tooltip("Label which will show duration of VIP subscription the player can get as a reward.")]
	[SerializeField]
	private UILabel vipSubscriptionRewardDurationLabel;

	[SerializeField]
	[Tooltip("Label resposible for vizualization multiplier value.")]
	private UILabel multiplierValueLabel;

	[SerializeField]
	[Tooltip("List of labels which will show names of skills from the reward.")]
	private List<UILabel> skillNameLabels = new List<UILabel>();

	/// <summary>
	/// Config source for subscription durations and skill colour codes.
	/// </summary>
	private GameConfigProvider cfg = new GameConfigProvider();

	public event Action CollectButtonTap;

	private Player Player
	{
		get
		{
			return GameContext.Game.Player;
		}
	}

	private void Awake()
	{
		collectButton.Click += CollectButton_Click;
	}

	public void Show(PlayerReward reward, bool canCollectReward)
	{
		rewardView.Show(reward, false);
		var multiplier = GameContext.Game.Player.RevenueMultiplier;
		multiplierValueLabel.text = multiplier.FormatedGoldMultiplier;
		// The multiplier label appears only when a multiplier applies and the reward contains real
		// money.
		multiplierValueLabel.gameObject.SetActive(multiplier.IsMultiply && reward.Money.Real > 0);

		// Icon settings are read after the reward is shown, and each one drives one name label.
		var skillsCollectVisualizationSettings = rewardView.GetSkillsCollectVisualizationSettings();
		ShowSkillNames(skillsCollectVisualizationSettings);

		SetupVipSubscriptionDurationLabel(reward.VipSubscriptionId);
		collectButton.gameObject.SetActive(canCollectReward);
		skipLabel.gameObject.SetActive(!canCollectReward);
	}

	public RewardCollectVisualizationSettings GetRewardCollectVisualizationSettings()
	{
		return rewardView.GetRewardCollectVisualizationSettings();
	}

	private void ShowSkillNames(SkillCollectVisualizationSettings[] skillsCollectVisualizationSettings)
	{
		// Example: 5 icons and 3 labels creates 2 labels; 2 icons and 3 labels gives -1, so
		// AddLabels creates none and the third label is hidden.
		var extraSkillIconsCount = skillsCollectVisualizationSettings.Length - skillNameLabels.Count;
		AddLabels(extraSkillIconsCount);

		for (int i = 0; i < skillNameLabels.Count; i++)
		{
			bool isLabelUsed = i < skillsCollectVisualizationSettings.Length;
			var label = skillNameLabels[i];
			label.gameObject.SetActive(isLabelUsed);

			if (isLabelUsed)
			{
				var visualizationSettings = skillsCollectVisualizationSettings[i];
				ShowSkillName(label, visualizationSettings);
			}
		}
	}

	private void ShowSkillName(UILabel nameLabel, SkillCollectVisualizationSettings visualizationSettings)
	{
		AnchorLabel(nameLabel, visualizationSettings.SkillIcon.transform);
		nameLabel.text = GetName(visualizationSettings);
	}

	private void SetupVipSubscriptionDurationLabel(string vipSubscriptionId)
	{
		// A null or empty id hides the duration label.
		var itemExists = !string.IsNullOrEmpty(vipSubscriptionId);
		vipSubscriptionRewardDurationLabel.gameObject.SetActive(itemExists);

		if (itemExists)
		{
			var duration = cfg.GetVipSudscriptionDuration(vipSubscriptionId);
			// Shows "+" followed by the short form of the configured duration.
			vipSubscriptionRewardDurationLabel.text = string.Format("+{0}", duration.ToShortSingleTimeComponentString());
		}
	}

	private void AnchorLabel(UILabel nameLabel, Transform anchorTransform)
	{
		var followTransformComponent = nameLabel.GetComponent<FollowTransform>();
		followTransformComponent.Target = anchorTransform;
	}

	private string GetName(SkillCollectVisualizationSettings visualizationSettings)
	{
		// The config's colour code is put in front of the localized name.
		var colorCode = cfg.GetSkillBackgroundColorCode(visualizationSettings.SkillIcon.SkillRarity);
		// Unknown skills show a generic name instead of their own.
		var skillName = visualizationSettings.SkillIcon.IsUnknownSkill
			? LocUtils.Skill.GetUnknownSkillName()
			: LocUtils.Skill.GetSkillName(visualizationSettings.SkillIcon.Skill.Name);
		return colorCode + skillName;
	}

	private void AddLabels(int count)
	{
		for (; count > 0; count--)
		{
			var label = CreateLabel();
			skillNameLabels.Add(label);
		}
	}

	private UILabel CreateLabel()
	{
		// Creates the prefab as a child of skillNameLabelsParent.
		var labelObject = NGUITools.AddChild(skillNameLabelsParent, nameLabelPrefab.gameObject);
		return labelObject.GetComponent<UILabel>();
	}

	private void CollectButton_Click()
	{
		OnCollectButtonTap();
	}

	private void OnCollectButtonTap()
	{
		var handler = CollectButtonTap;
		if (handler != null)
		{
			handler();
		}
	}

}
