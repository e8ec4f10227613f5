/*
 * Switches an object's look between VIP and non-VIP by assigning one of two materials to its
 * renderer.
 */
using UnityEngine;

/// <summary>
/// Environment object representing switching the VIP/non-VIP appearance by switching its material.
/// </summary>
public sealed class MaterialsSwitchingVipEnvironment : VipEnvironmentObject 
{
	[SerializeField]
	[Tooltip("Reference to the renderer of an object, whose material changes.")]
	private Renderer vipObjectRenderer;

	[SerializeField]
	[Tooltip("Material of the VIP representation of the object.")]
	private Material nonVipMaterial;

	[Tooltip("Material of the VIP representation of the object.")]
	[SerializeField]
	private Material vipMaterial;

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		// isInstant has no effect here. Completion is reported at once, synchronously inside this
		// call, so listeners must be attached before calling.
		vipObjectRenderer.sharedMaterial = vipMaterial;
		OnVipAppearanceSwitchedOn();
	}

	public override void SwitchVipAppearanceOff()
	{
		vipObjectRenderer.sharedMaterial = nonVipMaterial;
	}
}
