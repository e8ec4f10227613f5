/*
 * Loops a swipe gesture: it places the hand at the start pivot, fades it in, waits swipeDelay,
 * slides it to the end pivot over swipeAnimationDuration and fades it down. Both positions are
 * recomputed at the top of each cycle, so moving pivots are picked up once per swipe, not every
 * frame. While either pivot is missing or destroyed, a cycle only runs the disappear fade.
 * StopAnimation stops every coroutine on this component and clears both pivots.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class TutorialHandSwipingBehaviour : TutorialHandBehaviour
{
    [Tooltip("Duration of the hand drag movement it set to show dragging between game objects.")]
    [SerializeField]
    private float swipeAnimationDuration = 1.0f;

    [Tooltip("Delay between the hand become fully visible and swiping start.")]
    [SerializeField]
    private float swipeDelay = 0.1f;

    private Transform startDraggingPivot;
    private Transform endDraggingPivot;
    private Camera cameraRendereingTarget;

    public override HandBehaviourType BehaviourType
    {
        get { return HandBehaviourType.Swiping; }
    }

    public override void StartAnimation(Transform[] pivots)
    {
        if (!AreParametersValid(pivots))
        {
            throw new ArgumentException(string.Format(
                "Wrong parameters specified for hand behaviour {0}. Params count: {1}", BehaviourType, pivots.Length));
        }

        startDraggingPivot = pivots[0];
        endDraggingPivot = pivots[1];

        // The camera comes from the start pivot's layer, and SwipingCoroutine uses it to compute
        // both the start and the end positions.
        cameraRendereingTarget = NGUITools.FindCameraForLayer(startDraggingPivot.gameObject.layer);

        StartCoroutine(SwipingCoroutine());
    }

    public override void StopAnimation()
    {
        StopAllCoroutines();
        startDraggingPivot = null;
        endDraggingPivot = null;
    }

    public override bool AreParametersValid(Transform[] pivots)
    {
        // Pivots after the first two are ignored.
        return pivots.Length >= 2;
    }

    private IEnumerator Swipe(Vector3 start, Vector3 end)
    {
        var timePassed = 0.0f;
        while (timePassed < swipeAnimationDuration)
        {
            // The hand moves linearly by the elapsed fraction; for example, with a duration of
            // 1.0, after 0.25 s it is a quarter of the way. The assignment after the loop snaps it
            // exactly onto the end point.
            HandTransform.localPosition = Vector3.Lerp(start, end, timePassed / swipeAnimationDuration);
            timePassed += Time.deltaTime;
            yield return null;
        }

        HandTransform.localPosition = end;
    }

    private IEnumerator SwipingCoroutine()
    {
        while (enabled)
        {
            // This uses Unity's object truth test, so a destroyed pivot counts as missing just
            // like a null one.
            if (startDraggingPivot && endDraggingPivot)
            {
                var start = TransformToHandLocalPosition(cameraRendereingTarget, startDraggingPivot.position);
                var end = TransformToHandLocalPosition(cameraRendereingTarget, endDraggingPivot.position);
                HandTransform.localPosition = start;
                yield return StartCoroutine(TutorialHandAnimation.GetAppearingCoroutine());
                yield return new WaitForSeconds(swipeDelay);
                yield return StartCoroutine(Swipe(start, end));
                yield return StartCoroutine(TutorialHandAnimation.GetDisappearingCoroutine());
            }
            else
            {
                // With a pivot gone, each pass fades the hand toward minHandAlpha until the pivots
                // come back or StopAnimation runs.
                yield return StartCoroutine(TutorialHandAnimation.GetDisappearingCoroutine());
            }
        }
    }
}
