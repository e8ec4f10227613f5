/*
 * Drives the on-screen tutorial pointer. ShowFlashing and ShowSwiping pick the matching behaviour
 * from handBehaviours and start it one frame later; Hide stops every behaviour and resets the
 * sprite. Awake passes this object to each behaviour as its ITutorialHandAnimation, and the
 * behaviours call back into the appear and disappear coroutines. Those coroutines fade the shared
 * sprite's alpha and swap between the normal and pressed sprite names. The isActive flag makes a
 * new Show call hide the running animation first.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class TutorialHand : MonoBehaviour, ITutorialHand, ITutorialHandAnimation
{
    [Tooltip("Sprite name for normal hand.")]
    [SerializeField]
    private string spriteName = "hand_norm";

    [Tooltip("Sprite name for pressed hand state.")]
    [SerializeField]
    private string spriteNameHltd = "hand_hltd";

    [Tooltip("Sprite of the hand to render.")]
    [SerializeField]
    private UISprite sprite;

    [Tooltip("Reference to the camera, which renders the hand.")]
    [SerializeField]
    private Camera renderCamera;

    [Tooltip("Duration of the hand appearing.")]
    [SerializeField]
    private float appearTime = 0.5f;

    [Tooltip("Duration of the hand disappearing.")]
    [SerializeField]
    private float disappearTime = 0.5f;

    [Tooltip("Minimal value of the hand transparency.")]
    [SerializeField]
    private float minHandAlpha = 0.2f;

    [Tooltip("Array of all possible hands behaviors.")]
    [SerializeField]
    private TutorialHandBehaviour[] handBehaviours;

    private bool isActive;

    private void Awake()
    {
        // Every behaviour must be initialised here before any Show call, because the behaviours
        // need the animation callbacks and the render camera.
        for (var i = 0; i < handBehaviours.Length; ++i)
        {
            var behaviour = handBehaviours[i];
            behaviour.Initialize(this, renderCamera);
        }
    }

    public void ShowFlashing(GameObject target)
    {
        if (isActive)
        {
            Hide();
        }

        var behaviour = GetHandBehaviour(TutorialHandBehaviour.HandBehaviourType.Flashing);
        // The target is wrapped as a one-pivot array; the behaviour itself starts one frame later
        // inside StartHandAnimation.
        StartCoroutine(StartHandAnimation(behaviour, new[] {target.transform}));
        isActive = true;
    }

    public void ShowSwiping(GameObject startPivot, GameObject endPivot)
    {
        if (isActive)
        {
            Hide();
        }

        var behaviour = GetHandBehaviour(TutorialHandBehaviour.HandBehaviourType.Swiping);
        // Order matters: index 0 is where the swipe starts and index 1 is where it ends.
        StartCoroutine(StartHandAnimation(behaviour, new[] {startPivot.transform, endPivot.transform}));
        isActive = true;
    }

    public void Hide()
    {
        for (var i = 0; i < handBehaviours.Length; ++i)
        {
            var behaviour = handBehaviours[i];
            behaviour.StopAnimation();
        }

        // Alpha 0 makes the hand invisible until an appear coroutine fades it back in; the
        // disappear fade only goes down to minHandAlpha.
        sprite.alpha = 0.0f;
        sprite.spriteName = spriteName;
        isActive = false;
    }

    public IEnumerator GetAppearingCoroutine()
    {
        return AppearCoroutine();
    }

    public IEnumerator GetDisappearingCoroutine()
    {
        return DisappearCoroutine();
    }

    private TutorialHandBehaviour GetHandBehaviour(TutorialHandBehaviour.HandBehaviourType behaviourType)
    {
        for (var i = 0; i < handBehaviours.Length; ++i)
        {
            var behaviour = handBehaviours[i];
            if (behaviour.BehaviourType == behaviourType)
            {
                return behaviour;
            }
        }

        // This is thrown when no entry has the requested type; if several entries share a type,
        // the first one listed is used.
        throw new ArgumentException(string.Format("There is no tutorial hand behaviour type {0}", behaviourType));
    }

    private IEnumerator StartHandAnimation(TutorialHandBehaviour behaviour, Transform[] behaviourParams)
    {
        // Parameters are checked only after this one-frame delay, and a set that fails the check
        // shows nothing and logs nothing.
        yield return null;

        if (behaviour.AreParametersValid(behaviourParams))
        {
            ResetHand();
            behaviour.StartAnimation(behaviourParams);
            Logger.Log(string.Format("Show tutorial hand {0}", behaviour.BehaviourType), "TUTORIAL");
        }
    }

    private void ResetHand()
    {
        // Each started animation adds one unit to the hand's local z, and this is not undone by
        // Hide. Depth 0 and MakePixelPerfect reset the sprite's draw order and its size to the
        // sprite's native size.
        transform.localPosition += Vector3.forward;
        sprite.depth = 0;
        sprite.MakePixelPerfect();
    }

    private IEnumerator AppearCoroutine()
    {
        var timePassed = 0.0f;
        // The duration is multiplied by Time.timeScale while elapsed time adds up scaled
        // deltaTime; for example, appearTime 0.5 at a time scale of 2 gives 1.0 scaled seconds,
        // which is still 0.5 real seconds. At a time scale of 0 the loop is skipped and alpha
        // jumps straight to 1.
        var duration = appearTime * Time.timeScale;
        var startHandAlpha = sprite.alpha;
        while (timePassed < duration)
        {
            // The fade starts from the current alpha, so from minHandAlpha 0.2 it reaches 0.6
            // halfway through.
            sprite.alpha = Mathf.Lerp(startHandAlpha, 1.0f, timePassed / duration);
            timePassed += Time.deltaTime;
            yield return null;
        }

        sprite.alpha = 1.0f;
        // At full alpha the pressed sprite is shown; DisappearCoroutine switches back to the
        // normal sprite name.
        sprite.spriteName = spriteNameHltd;
    }

    private IEnumerator DisappearCoroutine()
    {
        var timePassed = 0.0f;
        var duration = disappearTime * Time.timeScale;

        var maxAlpha = sprite.alpha;
        while (timePassed < duration)
        {
            // The fade goes down to minHandAlpha, not to zero, so the hand stays faintly visible
            // between flashes.
            sprite.alpha = Mathf.Lerp(maxAlpha, minHandAlpha, timePassed / duration);
            timePassed += Time.deltaTime;
            yield return null;
        }

        sprite.alpha = minHandAlpha;
        sprite.spriteName = spriteName;
    }
}
