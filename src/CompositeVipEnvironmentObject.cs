/*
 * Drives a set of child VIP objects as one and raises its own switched-on event when they are
 * done. Instant switching turns every child on at once and reports immediately, without waiting
 * for the children's events. Animated switching either starts all children together and counts
 * their reports down to zero, or chains them so that each child starts only after the previous one
 * reports. Switching off is immediate for every child.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents complex VIP environment object consisting of several simple ones.
/// </summary>
public sealed class CompositeVipEnvironmentObject : VipEnvironmentObject
{
	[Tooltip("Array of all VIP environment objects, which composes this composite one.")]
	[SerializeField]
	private VipEnvironmentObject[] vipEnvironmentObjects;

	[Tooltip("This flag specifies if the specified objects' VIP appearance should be switched on sequentially one after another or all together.")]
	[SerializeField]
	private bool isSequentSwitchingOn;

	/// <summary>
	/// Number of children still to report. In sequential mode, Length minus this value is the index
	/// of the child currently running.
	/// </summary>
	private int objectsToSwitchOnLeft;

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		if (isInstant)
		{
			foreach (var buildVipObject in vipEnvironmentObjects)
			{
				buildVipObject.SwitchVipAppearanceOn();
			}

			OnVipAppearanceSwitchedOn();
		}
		else if (isSequentSwitchingOn)
		{
			SwitchOnNextObject(0, false);
		}
		else
		{
			SwitchOnAllTogether(false);
		}
	}

	public override void SwitchVipAppearanceOff()
	{
		foreach (var buildVipObject in vipEnvironmentObjects)
		{
			buildVipObject.SwitchVipAppearanceOff();
		}
	}

	private void SwitchOnNextObject(int nextObjectIndex, bool isInstant)
	{
		var objectsToSwitchOnCount = vipEnvironmentObjects.Length;
		// For example, with 3 children and index 1, two remain, including the one being started.
		objectsToSwitchOnLeft = objectsToSwitchOnCount - nextObjectIndex;

		VipEnvironmentObject nextEnvironmentObject = vipEnvironmentObjects[nextObjectIndex];
		// The handler is attached before the child starts, so a child that reports synchronously
		// inside SwitchVipAppearanceOn is still caught.
		nextEnvironmentObject.VipAppearanceSwitchedOn += NextEnvironmentObject_VipAppearanceSwitchedOn;
		nextEnvironmentObject.SwitchVipAppearanceOn(isInstant);
	}

	private void SwitchOnAllTogether(bool isInstant)
	{
		var objectsToSwitchOnCount = vipEnvironmentObjects.Length;
		objectsToSwitchOnLeft = objectsToSwitchOnCount;

		foreach (var environmentObject in vipEnvironmentObjects)
		{
			// All handlers are attached before any child starts, so a child that reports
			// synchronously is still counted.
			environmentObject.VipAppearanceSwitchedOn += VipEnvironmentObject_VipAppearanceSwitchedOn;
		}

		foreach (var environmentObject in vipEnvironmentObjects)
		{
			environmentObject.SwitchVipAppearanceOn(isInstant);
		}
	}

	private void VipEnvironmentObject_VipAppearanceSwitchedOn()
	{
		objectsToSwitchOnLeft--;
		if (objectsToSwitchOnLeft == 0)
		{
			foreach (var environmentObject in vipEnvironmentObjects)
			{
				// Handlers are detached on completion so that a later switch-on does not count
				// reports twice.
				environmentObject.VipAppearanceSwitchedOn -= VipEnvironmentObject_VipAppearanceSwitchedOn;
			}

			OnVipAppearanceSwitchedOn();
		}
	}

	private void NextEnvironmentObject_VipAppearanceSwitchedOn()
	{
		// With 3 children and 2 left, the child that just reported is at index 3 - 2 = 1. Its
		// handler is removed, the count drops to 1 and index 2 is started; when that one reports,
		// the count reaches 0 and the composite reports.
		var prevObjectIndex = vipEnvironmentObjects.Length - objectsToSwitchOnLeft;
		var prevEnvironmentObject = vipEnvironmentObjects[prevObjectIndex];

		prevEnvironmentObject.VipAppearanceSwitchedOn -= NextEnvironmentObject_VipAppearanceSwitchedOn;
		objectsToSwitchOnLeft--;

		// Sequential mode advances to the next child; OnVipAppearanceSwitchedOn is raised
		// after the last one.
		if (objectsToSwitchOnLeft > 0)
		{
			SwitchOnNextObject(prevObjectIndex + 1, false);
		}
		else
		{
			OnVipAppearanceSwitchedOn();
		}
	}
}
