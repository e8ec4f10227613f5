/*
 * Places the stage reward popup's main reward view by reparenting it under either the centered
 * pivot or the offset pivot. The reward presenter picks the offset pivot when the optional bonus
 * panel is shown and the centered pivot otherwise.
 */
using UnityEngine;

public sealed class VipCampaignStageRewardPopupLayout : MonoBehaviour
{
	[Tooltip("Transform of the view, showing main reward for the VIP campaign stage.")]
	[SerializeField]
	private Transform mainRewardViewTransform;

	[Tooltip("Pivot of the main reward view if centered.")]
	[SerializeField]
	private Transform rewardViewCenteredPivot;

	[Tooltip("Pivot of the main reward view if offset.")]
	[SerializeField]
	private Transform rewardViewOffsetPivot;

	public void OffsetMainReward()
	{
		SetViewPivot(rewardViewOffsetPivot);
	}

	public void CenterMainReward()
	{
		SetViewPivot(rewardViewCenteredPivot);
	}

	private void SetViewPivot(Transform pivot)
	{
		mainRewardViewTransform.SetParent(pivot);
		mainRewardViewTransform.Reset(true);

	}

}
