/*
 * Ties a chest card's reward to its animation, VFX, reward view and painter, and applies the
 * reward when a tap arrives after the card has been brought in. Setup builds one visualization
 * settings object from the reward value and hands it to each component. It must run before a tap
 * can apply anything, since CanApplyReward needs a reward. The tap handler is registered on a
 * shared single-finger gesture source in Awake and removed in OnDestroy, so every card instance
 * hears every tap that source raises.
 */
using System;
using System.Collections.Generic;
using Dranera.Unity;
using Dranera.Unity.Actions;
using UnityEngine;

public sealed class ChestCardView : MonoBehaviour
{
	/// <summary>
	/// Seconds between applying the reward and raising Dismissed.
	/// </summary>
	private const float CARD_DISMISS_DELAY = 1f;

	[SerializeField]
	[Tooltip("View responsible for visualization of reward player receive by picking the card.")]
	private ChestRewardView rewardView;

	[Tooltip("Component responsible for all card's animation.")]
	[SerializeField]
	private CardAnimationController animationController;

	[SerializeField]
	[Tooltip("Component responsible for showing card VFXs.")]
	private ChestCardVfxController vfxController;

	[Tooltip("Object responsible for painting of the chest card depending on the reward contents.")]
	[SerializeField]
	private ChestCardPainter painter;

	private ApplicableReward reward;

	public event Action Dismissed;

	public CardAnimationController AnimationController
	{
		get
		{
			return animationController;
		}
	}

	private bool CanApplyReward
	{
		get
		{
			// Both conditions are needed: taps before the bring-in clip ends, and taps after the
			// reward has been cleared, are ignored.
			return animationController.IsBroughtIn && reward != null;
		}
	}

	private void Awake()
	{
		LazyPersistentSingleton<SingleFingerGestures>.Instance.Tap += Instance_Tap;
	}

	private void OnDestroy()
	{
		LazyPersistentSingleton<SingleFingerGestures>.Instance.Tap -= Instance_Tap;
	}

	public void Setup(ApplicableReward reward)
	{
		this.reward = reward;
		var visualizationSettings = new ChestCardVisualizationSettings(reward.Value);

		vfxController.Setup(visualizationSettings);
		animationController.Setup(visualizationSettings);
		rewardView.Setup(reward.Value);

		painter.SetupColor(visualizationSettings);
	}

	public bool CanShow(IList<PlayerRewardComponent> rewardComponents)
	{
		return rewardView.CanShow(rewardComponents);
	}

	private void ApplyReward()
	{
		reward.Apply();
		RewardCollectVisualization.Instance.VisualizeCollect(reward.Value, rewardView.CollectVisualizationSettings);
	}

	private void Instance_Tap(Vector2 tapPosition)
	{
		if (CanApplyReward)
		{
			// The reward is applied and then cleared, so CanApplyReward turns false and further
			// taps during the one-second wait do nothing. Dismissed fires after the wait.
			var actionSequence = new ExecutingAction[]
			{
				new FunctionalityAction(ApplyReward),
				new FunctionalityAction(() => reward = null),
				new WaitForSecondsAction(this, CARD_DISMISS_DELAY),
				new FunctionalityAction(OnDismissed)
			};

			LinearMultyAction.ExecuteSequence(actionSequence);
		}
	}

	private void OnDismissed()
	{
		if(Dismissed!=null)
		{
			Dismissed();
		}
	}
}
