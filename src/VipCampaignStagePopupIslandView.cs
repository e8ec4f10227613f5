/*
 * Fills a stage popup island with one mission button per mission, up to the number of buttons, and
 * hides the rest. Every shown button is set to CampaignMissionState.Current whatever the mission's
 * progress, and the chest sprite comes from the reward type.
 */
using Dranera.PocketTroopers.Common;
using System.Collections.Generic;
using UnityEngine;

public sealed class VipCampaignStagePopupIslandView : MonoBehaviour
{
	[Tooltip("Array of buttons, visualizing missions.")]
	[SerializeField]
	private MissionSummaryView[] missionButtons;

	[Tooltip("Sprite visualizing the stage's reward chest.")]
	[SerializeField]
	private UISprite chestIcon;

	public void Setup(IList<VipCampaignMission> missions, VipCampaignStageRewardType rewardType)
	{
		for (int i = 0; i < missionButtons.Length; i++)
		{
			var buttonView = missionButtons[i];

			// Missions past the last button are not shown.
			if (i < missions.Count)
			{
				buttonView.gameObject.SetActive(true);
				buttonView.Initialize(CampaignMissionState.Current, missions[i].Name);
			}
			else
			{
				buttonView.gameObject.SetActive(false);
			}
		}

		chestIcon.SetSpritePicture(rewardType.GetChestIconName());
	}
}
