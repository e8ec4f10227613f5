/*
 * A grid cell that turns its button's click into a SlotSelected event carrying SlotIndex, and uses
 * the enabled state of its own Collider as its lock flag. Unlocking while the object is active
 * waits 0.6 seconds in a coroutine. Awake must run first, because it caches the collider and hooks
 * the button.
 */
using System;
using System.Collections;

using UnityEngine;

public sealed class SkillSlotView : MonoBehaviour
{
	[SerializeField]
	private UIEventButton button;

	private Collider slotCollider;

	public event Action<int> SlotSelected;

	public int SlotIndex { get; set; }

	public bool IsLocked
	{
		get
		{
			if (slotCollider != null)
			{
				return !slotCollider.enabled;
			}
			else
			{
				throw new InvalidOperationException(string.Format(
					"The collider onSkill Slot View with index {0} is null.",
					this.SlotIndex));
			}
		}
		set
		{
			// Any pending delayed unlock is cancelled first, so a lock set during the 0.6 second
			// wait is not undone when the coroutine finishes. This relies on the coroutine being
			// started by name.
			StopCoroutine("UnlockWithDelay");
			if (slotCollider != null)
			{
				if (value)
				{
					slotCollider.enabled = false;
				}
				else if (gameObject.activeInHierarchy)
				{
					StartCoroutine("UnlockWithDelay");
				}
				else
				{
					slotCollider.enabled = true;
				}
			}
			else
			{
				throw new InvalidOperationException(string.Format(
					"The collider onSkill Slot View with index {0} is null.",
					this.SlotIndex));
			}
		}
	}

	private void Awake()
	{
		button.Click += Button_Click;
		slotCollider = GetComponent<Collider>();
	}

	private void Button_Click()
	{
		OnSlotSelected(SlotIndex);
	}

	private void OnSlotSelected(int index)
	{
		Action<int> handler = SlotSelected;
		if (handler != null)
		{
			handler(index);
		}
	}

	private IEnumerator UnlockWithDelay()
	{
		yield return new WaitForSeconds(0.6f);
		slotCollider.enabled = true;
	}
}
