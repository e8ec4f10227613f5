using UnityEngine;

/// <summary>
/// Holds an object on a point of its animation clip, given as the clip's normalized time (0 at the
/// start, 1 at the end): the battle camera rides its animated path this way. While controlling is
/// enabled, a vertical drag moves the object along the path.
/// </summary>
public sealed class AnimationNormolizedPositionController : MonoBehaviour
{
    /// <summary>
    /// Reference screen height: drag deltas are scaled by it over the screen's height.
    /// </summary>
    private const float PATTERN_SCREEN_HEIGHT = 768f;

    [SerializeField]
    [Tooltip("Animation whose clip is the path; the one on this object when not set.")]
    private Animation pathAnimation;

    [SerializeField]
    [Tooltip("Change of the normalized position for a drag across the reference screen height.")]
    private float positionPerScreen = 1f;

    [SerializeField]
    [Tooltip("Frames a second of the path's clip.")]
    private float frameRate = 30f;

    [SerializeField]
    [Range(0.01f, 1f)]
    [Tooltip("Parameter defining how smoothly the object follows the drag.")]
    private float smoothnessFactor = 0.1f;

    private float normalizedPosition;
    private float targetPosition;
    private bool isEnabledControlling;

    /// <summary>
    /// Gets or sets a value indicating whether the object is held on its path; when it is not,
    /// the position is left alone.
    /// </summary>
    public bool IsActive { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether a drag moves the object along its path.
    /// </summary>
    public bool IsEnabledControlling
    {
        get
        {
            return isEnabledControlling;
        }

        set
        {
            isEnabledControlling = value;
            targetPosition = normalizedPosition;
        }
    }

    /// <summary>
    /// Gets or sets the point of the path the object is on, from 0 to 1.
    /// </summary>
    public float NormalizedPosition
    {
        get
        {
            return normalizedPosition;
        }

        set
        {
            normalizedPosition = Mathf.Clamp01(value);
            targetPosition = normalizedPosition;
            Sample(normalizedPosition);
        }
    }

    private AnimationState PathState
    {
        get
        {
            Animation animation = pathAnimation != null ? pathAnimation : GetComponent<Animation>();
            if (animation == null || animation.clip == null)
            {
                return null;
            }

            return animation[animation.clip.name];
        }
    }

    /// <summary>
    /// Gets the normalized time of the clip's frame; 0 when there is no clip.
    /// </summary>
    public float GetNormalizedTimeAtFrame(int frame)
    {
        AnimationState state = PathState;
        if (state == null || state.clip.length <= 0f || frameRate <= 0f)
        {
            return 0f;
        }

        return Mathf.Clamp01(frame / (state.clip.length * frameRate));
    }

    /// <summary>
    /// Puts the object on the clip's frame.
    /// </summary>
    public void SampleFrame(int frame)
    {
        NormalizedPosition = GetNormalizedTimeAtFrame(frame);
    }

    private void OnEnable()
    {
        FingerGestures.OnDragMove += FingerGestures_OnDragMove;
    }

    private void OnDisable()
    {
        FingerGestures.OnDragMove -= FingerGestures_OnDragMove;
    }

    private void Update()
    {
        if (!IsActive || Mathf.Approximately(normalizedPosition, targetPosition))
        {
            return;
        }

        normalizedPosition = Mathf.Lerp(normalizedPosition, targetPosition, smoothnessFactor);
        Sample(normalizedPosition);
    }

    private void Sample(float position)
    {
        AnimationState state = PathState;
        if (state == null)
        {
            return;
        }

        Animation animation = pathAnimation != null ? pathAnimation : GetComponent<Animation>();
        state.enabled = true;
        state.normalizedTime = position;
        animation.Sample();
        state.enabled = false;
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (!IsActive || !isEnabledControlling)
        {
            return;
        }

        float screenHeight = Screen.height > 0 ? Screen.height : PATTERN_SCREEN_HEIGHT;
        targetPosition = Mathf.Clamp01(targetPosition + delta.y / screenHeight * positionPerScreen);
    }
}
