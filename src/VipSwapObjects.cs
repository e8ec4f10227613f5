/*
 * Swaps between two sets of lightweight game objects. Switching on enables the VIP set and, once
 * every object reports enabled, disables the non-VIP set and reports completion; switching off
 * does the reverse without reporting. The finishing step is stored in onObjectsActivated and runs
 * when the shared countdown reaches zero, so a new switch replaces any pending finishing step.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents VIP environment object by swapping activity of two sets of game objects.
/// </summary>
public sealed class VipSwapObjects : VipEnvironmentObject
{
	[SerializeField]
	[Tooltip("Array of objects, which must be visible if VIP subscription is active and invisible otherwise.")]
	private LightWeightGameObject[] vipObjects;

	[Tooltip("Array of objects, which must be visible if VIP subscription is not active and invisible otherwise.")]
	[SerializeField]
	private LightWeightGameObject[] nonVipObjects;

	private int objectsToActivateCount;

	private System.Action onObjectsActivated;

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		onObjectsActivated = () =>
		{
			DisableObjects(nonVipObjects);
			OnVipAppearanceSwitchedOn();
		};

		StartActivatingObjects(vipObjects);
	}

	public override void SwitchVipAppearanceOff()
	{
		onObjectsActivated = () => DisableObjects(vipObjects);

		StartActivatingObjects(nonVipObjects);
	}

	private void StartActivatingObjects(LightWeightGameObject[] lightWeightObjects)
	{
		objectsToActivateCount = lightWeightObjects.Length;

		if (objectsToActivateCount == 0) //zero objects array with no callback call.
		{
			onObjectsActivated();
		}

		foreach (var vipObject in lightWeightObjects)
		{
			vipObject.StartEnabling(OnObjectActivated);
		}
	}

	private void OnObjectActivated()
	{
		// For example, with 3 objects the third callback brings the count from 1 to 0 and runs the
		// stored finishing step once.
		objectsToActivateCount--;
		if (objectsToActivateCount == 0)
		{
			onObjectsActivated();
		}
	}

	private void DisableObjects(LightWeightGameObject[] lightWeightObjects)
	{
		if (lightWeightObjects.Length > 0)
		{
			foreach (var vipObject in lightWeightObjects)
			{
				vipObject.Disable();
			}
		}
	}
}
