/*
 * Shows a base item view for VIP, animated unless instant, and reports completion right after
 * starting the show without waiting for it to finish.
 */
using UnityEngine;

public sealed class VipBaseItemViewObject : VipEnvironmentObject
{
	[Tooltip("Reference to the base item view, which is to be enabled if VIP subscription is active.")]
	[SerializeField]
	private AnimatedAppearingGameObject baseItemView;

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		baseItemView.Show(!isInstant);
		OnVipAppearanceSwitchedOn();
	}

	public override void SwitchVipAppearanceOff()
	{
		baseItemView.Hide();
	}
}
