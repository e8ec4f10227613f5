using UnityEngine;

/// <summary>
/// Represents the base class for all VIP expansion of environment objects.
/// </summary>
public abstract class VipEnvironmentObject : MonoBehaviour
{
	public abstract void SwitchVipAppearanceOn(bool isInstant = true);

	public abstract void SwitchVipAppearanceOff();

	public event System.Action VipAppearanceSwitchedOn;

	/// <summary>
	/// Raised by subclasses when switching on ends, possibly synchronously inside
	/// SwitchVipAppearanceOn.
	/// </summary>
	protected void OnVipAppearanceSwitchedOn()
	{
		if (VipAppearanceSwitchedOn != null)
		{
			VipAppearanceSwitchedOn.Invoke();
		}
	}
}
