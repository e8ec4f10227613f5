using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Points the hand at one target by running two coroutines on this component. The first loops
/// appear, hold and disappear; the second moves the hand onto the target every frame. Because both
/// run here, StopAnimation's StopAllCoroutines ends them together. The camera is found from the
/// target's layer through NGUITools.
/// </summary>
public sealed class TutorialHandFlashingBehaviour : TutorialHandBehaviour
{
    [Tooltip("Specify how long the hand should be fully visible if it has flashing behaviour.")]
    [SerializeField]
    private float handFlashingFrequency = 0.5f;

    private Transform objectToPointAtPivot;

    public override HandBehaviourType BehaviourType
    {
        get { return HandBehaviourType.Flashing; }
    }

    public override void StartAnimation(Transform[] pivots)
    {
        if (!AreParametersValid(pivots))
        {
            throw new ArgumentException(string.Format(
                "Wrong parameters specified for hand behaviour {0}. Params count: {1}", BehaviourType, pivots.Length));
        }

        objectToPointAtPivot = pivots[0];

        // The camera is found once when the animation starts and is reused for every position
        // update.
        var cameraRenderingTarget =
            NGUITools.FindCameraForLayer(objectToPointAtPivot.gameObject.layer);

        StartCoroutine(FlashingCoroutine());
        StartCoroutine(UpdateHandPosition(cameraRenderingTarget, objectToPointAtPivot));
    }

    public override void StopAnimation()
    {
        StopAllCoroutines();
        objectToPointAtPivot = null;
    }

    public override bool AreParametersValid(Transform[] pivots)
    {
        // Only the first pivot is used; any extra entries pass the check and are ignored.
        return pivots != null && pivots.Length > 0;
    }

    private IEnumerator UpdateHandPosition(Camera cameraRenderingTarget, Transform targetTransform)
    {
        while (enabled)
        {
            // A destroyed or missing target ends only this position loop; the flashing keeps going
            // at the last position until StopAnimation runs.
            if (targetTransform)
            {
                HandTransform.localPosition =
                    TransformToHandLocalPosition(cameraRenderingTarget, targetTransform.position);
                yield return null;
            }
            else
            {
                yield break;
            }
        }
    }

    private IEnumerator FlashingCoroutine()
    {
        while (enabled)
        {
            // The hand's fade coroutines are started through this component, so StopAllCoroutines
            // here halts a fade partway. With the defaults, a cycle is about 0.5 s in, 0.5 s hold
            // and 0.5 s out at a time scale of 1.
            yield return StartCoroutine(TutorialHandAnimation.GetAppearingCoroutine());
            yield return new WaitForSeconds(handFlashingFrequency);
            yield return StartCoroutine(TutorialHandAnimation.GetDisappearingCoroutine());
        }
    }
}
