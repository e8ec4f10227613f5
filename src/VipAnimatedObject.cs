/*
 * Shows and hides an animated VIP object by activating the game object of its Animation component.
 * Awake freezes the object at 10% of its show-up clip. Instant switch-on jumps straight to the
 * idle state, while animated switch-on plays the show-up clip in a coroutine and moves to idle
 * only afterwards. Completion is reported when the idle state is set, in both paths.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// VIP environment object for composing of complex animated VIP objects.
/// </summary>
public sealed class VipAnimatedObject : VipEnvironmentObject
{
	/// <summary>
	/// Normalized time of the pose sampled in Awake; 0.1 means 10% into the show-up clip.
	/// </summary>
	private const float NORM_TIME_SHOW_UP_START = 0.1f;

	[Tooltip("Reference to the animation component of VIP object. ")]
	[SerializeField]
	private Animation objectAnimation;

	[SerializeField]
	[Tooltip("Name of the object's showing up animation.")]
	private string showUpAnimationName = string.Empty;

	[SerializeField]
	[Tooltip("Name of the object's idle animation. If it's empty, the idle state will be taken from the last frame of the showing up animation.")]
	private string idleAnimationName = string.Empty;

	[Tooltip("Normalized speed of the showing up animation.")]
	[SerializeField]
	private float showUpAnimationSpeed = 1f;

	private void Awake()
	{
		SampleAtTime(showUpAnimationName, NORM_TIME_SHOW_UP_START);
	}

	public override void SwitchVipAppearanceOn(bool isInstant = true)
	{
		SetObjectActive(true);
		
		if (isInstant)
		{
			SetObjectIdleState();
		}
		else
		{
			StartCoroutine(ObjectShowingUpCoroutine());
		}
	}

	public override void SwitchVipAppearanceOff()
	{
		SetObjectActive(false);
	}

	private void SetObjectActive(bool isActive)
	{
		GameObject gameObject = objectAnimation.gameObject;
		gameObject.SetActive(isActive);
	}

	private void SetObjectIdleState()
	{
		if (string.IsNullOrEmpty(idleAnimationName))
		{
			// With no idle clip, the last frame of the show-up clip (normalized time 1) is held as
			// a static pose.
			SampleAtTime(showUpAnimationName, 1f);
		}
		else
		{
			objectAnimation.CrossFade(idleAnimationName);
		}

		OnVipAppearanceSwitchedOn();
	}

	private void SampleAtTime(string animName, float sampleNormTime)
	{
		var animationState = objectAnimation[showUpAnimationName];

		// Speed 0 and a manual Sample() pose the object at the given time without advancing it.
		// The state is then stopped and disabled so it does not keep playing.
		animationState.speed = 0;
		objectAnimation.Play(animName);
		animationState.enabled = true;
		animationState.normalizedTime = sampleNormTime;
		objectAnimation.Sample();
		objectAnimation.Stop(animName);
		animationState.enabled = false;
	}

	private IEnumerator ObjectShowingUpCoroutine()
	{
		var animState = objectAnimation[showUpAnimationName];
		animState.normalizedSpeed = showUpAnimationSpeed;

		objectAnimation.Play(showUpAnimationName);
		// Checks once per frame until the component reports no playing clip.
		while (objectAnimation.isPlaying)
		{
			yield return null;
		}
		
		SetObjectIdleState();
	}
}
