/*
 * Switches the base's VIP environment on or off by building an action flow and executing it at
 * once, and remembers whether VIP is on. Animated switch-on depends on that memory. The first
 * time, it plays the switch-on animation followed by the UI change. When VIP is already on, it
 * only updates the UI and plays the upgrade sound. The context-menu methods call the same paths
 * from the editor.
 */
using UnityEngine;
using Dranera.Unity;
using Dranera.Unity.Actions;
using Dranera.PocketTroopers;

public sealed class VipEnvironmentController : Singleton<VipEnvironmentController>
{
	[Tooltip("Reference to the object, which creates flow of animations for animated switching on/off VIP appearance of military base.")]
	[SerializeField]
	private MilitaryBaseVipEnvironmentManager environmentObjectsManager;

	private bool isVipEnvironmentOn;

	public void SwitchVipEnvironmentOn(bool isAnimated)
	{
		var executingAction = GetVipEnablingVisualizationFlow(isAnimated);
		executingAction.Execute();
		// The flag is set as soon as the flow starts, not when it finishes.
		isVipEnvironmentOn = true;
	}

	public void SwitchVipEnvironmentOff(bool isAnimated)
	{
		var executingAction = environmentObjectsManager.GetSwitchingVipOffFlow(isAnimated);
		executingAction.Execute();
		isVipEnvironmentOn = false;
	}

	private static void PlaySfx()
	{
		PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.Upgrade);
	}

	[ContextMenu("AnimnatedSwitchOn")]
	private void AnimateSwitchingVipOn()
	{
		SwitchVipEnvironmentOn(true);
	}

	[ContextMenu("AnimnatedSwitchOff")]
	private void AnimateSwitchingVipOff()
	{
		SwitchVipEnvironmentOff(true);
	}

	[ContextMenu("SwitchOn")]
	private void SwitchVipOn()
	{
		SwitchVipEnvironmentOn(false);
	}

	[ContextMenu("SwitchOff")]
	private void SwitchVipOff()
	{
		SwitchVipEnvironmentOff(false);
	}

	private ExecutingAction GetVipEnablingVisualizationFlow(bool isAnimated)
	{
		if (isAnimated)
		{
			if (!isVipEnvironmentOn)
			{
				var switchingOnAnimation = environmentObjectsManager.GetSwitchingVipOnAnimation(true);
				return new LinearMultyAction(switchingOnAnimation, GetUIChangeAction());
			}
			else
			{
				return new LinearMultyAction(GetUIChangeAction(), new FunctionalityAction(PlaySfx));
			}
		}
		else
		{
			// A non-animated switch-on runs the manager's flow alone, with no badge update or
			// hint.
			return environmentObjectsManager.GetSwitchingVipOnAnimation(false);
		}
	}

	private ExecutingAction GetUIChangeAction()
	{
		// Updates the VIP badge in the top panel, then shows the subscription's expiration hint in
		// white.
		return new LinearMultyAction(new FunctionalityAction(TopPanelPresenter.Instance.UpdatePlayerVipBadge),
		                             new FunctionalityAction(ShowVipExpirationHint)
		                            );
	}

	private void ShowVipExpirationHint()
	{
		var expirationHint = GameContext.Game.Player.VipSubscription.GetExpirationHint();
		UIHintController.Instance.ShowHint(expirationHint, Color.white);
	}
}
