/*
 * Wraps a VIP object that lives on a lightweight game object enabled on demand. Switching on first
 * asks the lightweight object to enable. In the enable callback it looks up the
 * VipEnvironmentObject component on it, forwards the switch-on and re-raises the inner object's
 * completion as its own. Switching off reaches the inner object only if an earlier switch-on has
 * already found it.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents VIP enviroment object together with it's lightweight environment object.
/// </summary>
public sealed class LightWeightVipEnvironmentObject : VipEnvironmentObject
{
	[Tooltip("Game object which can be loaded in scene by demand of activation.")]
	[SerializeField]
	private LightWeightGameObject lightWeightGameObject;

	private VipEnvironmentObject vipEnvironmentObject;

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		System.Action activationAction = () =>
		{
			// The component lookup runs only while nothing is cached; later switch-ons reuse the
			// found component.
			if (!vipEnvironmentObject)
			{
				CacheVipEnvironmentObject();
			}
			SwitchVipOn(isInstant);
		};

		lightWeightGameObject.StartEnabling(activationAction);
	}

	public override void SwitchVipAppearanceOff()
	{
		if (vipEnvironmentObject)
		{
			vipEnvironmentObject.SwitchVipAppearanceOff();
		}
	}

	private void CacheVipEnvironmentObject()
	{
		if (lightWeightGameObject.GameObject)
		{
			vipEnvironmentObject = lightWeightGameObject.GameObject.GetComponent<VipEnvironmentObject>();
		}
	}

	private void SwitchVipOn(bool isInstant = true)
	{
		// The handler detaches itself when called, so each switch-on forwards exactly one report.
		vipEnvironmentObject.VipAppearanceSwitchedOn += VipEnvironmentObject_VipAppearanceSwitchedOn;
		vipEnvironmentObject.SwitchVipAppearanceOn(isInstant);
	}

	private void VipEnvironmentObject_VipAppearanceSwitchedOn()
	{
		vipEnvironmentObject.VipAppearanceSwitchedOn -= VipEnvironmentObject_VipAppearanceSwitchedOn;
		OnVipAppearanceSwitchedOn();
	}
}
