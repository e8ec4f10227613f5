/*
 * Plays a card's animation clips through a Unity Animation component and raises Revealed,
 * BroughtIn or Hidden once the matching action clip has reached its end. Setup chooses the
 * bring-in clip from the visualization settings. Reveal, BringIn and Hide all go through
 * PlayActionAnimation, which records the clip and sets a started flag. Update then polls that
 * clip's normalized time each frame and fires the matching event once. InitialLoop and IdleLoop
 * play clips directly without changing the tracked action, so they raise no events.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents card showing animation controller.
/// </summary>
public sealed class CardAnimationController : MonoBehaviour
{
	[SerializeField]
	private Animation animationComponent;

	private string bringInAnimationClipName;

	/// <summary>
	/// Starts empty so the comparisons in Update and IsBroughtIn match no bring-in clip name before
	/// any action has been played.
	/// </summary>
	private string actionAnimationClipName = string.Empty;
	private bool actionAnimationStarted;

	private const string REVEAL_ANIMATION_CLIP_NAME		    = "Reveal";
	private const string ORDINARY_BRING_IN_ANIMATION_CLIP_NAME	= "Show";
	private const string EPIC_BRING_IN_ANIMATION_CLIP_NAME		= "EpicShow";
	private const string INITIAL_ANIMATION_CLIP_NAME		    = "Initial";
	private const string IDLE_ANIMATION_CLIP_NAME		   	    = "Idle";
	private const string HIDE_ANIMATION_CLIP_NAME			    = "Hide";
	/// <summary>
	/// A clip counts as finished once its normalized time (0 at start, 1 at end) reaches this
	/// value; 0.9995 counts, 0.99 does not.
	/// </summary>
	private const float  ANIMATION_END_NORMALIZED_TIME			= 0.999f;

	public event Action<CardAnimationController> Revealed;

	public event Action<CardAnimationController> BroughtIn;

	public event Action<CardAnimationController> Hidden;

	public bool IsBroughtIn
	{
		get
		{
			bool currentAnimationIsBringInAnimation = actionAnimationClipName == bringInAnimationClipName;
			// True only while the bring-in clip is the latest action and has reached its end. A
			// later Reveal or Hide replaces the tracked clip and makes this false again.
			return currentAnimationIsBringInAnimation && IsCurrentActionFinished;
		}
	}

	private bool IsEpicAnimation
	{
		get
		{
			return bringInAnimationClipName == EPIC_BRING_IN_ANIMATION_CLIP_NAME;
		}
	}

	private bool IsCurrentActionFinished
	{
		get
		{
			return animationComponent[actionAnimationClipName].normalizedTime >= ANIMATION_END_NORMALIZED_TIME;
		}
	}

	private void Update()
	{
		if (actionAnimationStarted && IsCurrentActionFinished)
		{
			// Cleared before the event is raised, so each action is reported on one frame only and
			// not again on later frames.
			actionAnimationStarted = false;

			if (actionAnimationClipName == bringInAnimationClipName)
			{
				OnBroughtIn();
			}
			else if (actionAnimationClipName == HIDE_ANIMATION_CLIP_NAME)
			{
				OnHidden();
			}
			else if (actionAnimationClipName == REVEAL_ANIMATION_CLIP_NAME)
			{
				OnRevealed();
			}
		}
	}

	public void Setup(ChestCardVisualizationSettings visualizationSettings)
	{
		bringInAnimationClipName = GetShowAnimationName(visualizationSettings);
	}

	public void Reveal()
	{
		PlayActionAnimation(REVEAL_ANIMATION_CLIP_NAME);
	}

	public void BringIn()
	{
		PlayActionAnimation(bringInAnimationClipName);
		PlayCardBringInSfx();
		// Every bring-in plays the ChestCardNext sound, and epic cards also get ChestCardEpicIn
		// through PlayCardBringInSfx.
		PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ChestCardNext);
	}

	public void Hide()
	{
		PlayActionAnimation(HIDE_ANIMATION_CLIP_NAME);
	}

	public void InitialLoop()
	{
		animationComponent.Play(INITIAL_ANIMATION_CLIP_NAME);
	}

	public void IdleLoop()
	{
		animationComponent.Play(IDLE_ANIMATION_CLIP_NAME);
	}

	private void PlayCardBringInSfx()
	{
		if (IsEpicAnimation)
		{
			PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.ChestCardEpicIn);
		}
	}

	private string GetShowAnimationName(ChestCardVisualizationSettings visualizationSettings)
	{
		// For example, HasEpicAnimation true gives "EpicShow", and otherwise the clip is "Show".
		return visualizationSettings.HasEpicAnimation ? EPIC_BRING_IN_ANIMATION_CLIP_NAME : ORDINARY_BRING_IN_ANIMATION_CLIP_NAME;
	}

	private void PlayActionAnimation(string clipName)
	{
		// The name stored here is what Update and IsBroughtIn test. Starting a new action replaces
		// the previous one, so an earlier action that has not finished never raises its event.
		actionAnimationStarted = true;
		actionAnimationClipName = clipName;

		animationComponent.Play(clipName);
	}

	private void OnHidden()
	{
		if(Hidden != null)
		{
			Hidden(this);
		}
	}

	private void OnRevealed()
	{
		if(Revealed != null)
		{
			Revealed(this);
		}
	}

	private void OnBroughtIn()
	{
		if(BroughtIn != null)
		{
			BroughtIn(this);
		}
	}
}
