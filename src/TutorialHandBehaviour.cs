/*
 * Base for the hand's animation components: each subclass reports its type, checks its pivot array
 * and starts or stops its own animation. Initialize must be called first to supply the animation
 * callbacks and the camera that renders the hand. TransformToHandLocalPosition maps a target seen
 * through another camera onto the hand's plane by passing through screen space.
 */
using UnityEngine;

public abstract class TutorialHandBehaviour : MonoBehaviour
{
    public enum HandBehaviourType
    {
        Flashing,
        Swiping
    }

    [Tooltip("Reference to the hand's transform.")]
    [SerializeField]
    private Transform handTransform;

    private Camera renderCamera;

    public Transform HandTransform
    {
        get { return handTransform; }
    }

    protected ITutorialHandAnimation TutorialHandAnimation { get; private set; }

    public abstract HandBehaviourType BehaviourType { get; }

    public void Initialize(ITutorialHandAnimation tutorialHandAnimation, Camera renderCamera)
    {
        TutorialHandAnimation = tutorialHandAnimation;
        this.renderCamera = renderCamera;
    }

    public abstract void StartAnimation(Transform[] pivots);

    public abstract void StopAnimation();

    public abstract bool AreParametersValid(Transform[] pivots);

    protected Vector3 TransformToHandLocalPosition(Camera cam, Vector3 targetPosition)
    {
        // The target's camera projects the target to screen coordinates, and the hand's render
        // camera maps them back to world space. This makes the hand line up with targets rendered
        // by a different camera.
        var screenPoint = cam.WorldToScreenPoint(targetPosition);
        var worldPoint = renderCamera.ScreenToWorldPoint(screenPoint);
        worldPoint = handTransform.parent.InverseTransformPoint(worldPoint);
        // The z value is zeroed so the hand keeps its own depth inside its parent; for example, a
        // local point (10, 5, 3) becomes (10, 5, 0).
        return worldPoint - new Vector3(0.0f, 0.0f, worldPoint.z);
    }
}
