using UnityEngine;

/// <summary>
/// Lets the player turn a camera around the vertical axis by dragging sideways, inside the limits
/// of a camera blocker when there is one.
/// </summary>
public sealed class CameraRotationController : CameraController
{
    /// <summary>
    /// Reference screen width: drag deltas are scaled by it over the screen's width, so the turn
    /// speed does not depend on the resolution.
    /// </summary>
    private const float PATTERN_SCREEN_WIDTH = 1024f;

    [SerializeField]
    [Tooltip("Transform which is under control.")]
    private Transform rotatingTransform;

    [SerializeField]
    [Tooltip("Degrees the camera turns for a drag across the reference screen width.")]
    private float degreesPerScreen = 90f;

    [SerializeField]
    [Range(0.01f, 1f)]
    [Tooltip("Parameter defining how smooth the turn inertia is.")]
    private float smoothnessFactor = 0.1f;

    [SerializeField]
    [Tooltip("Limits of the turn; no limits when empty.")]
    private CameraBlocker cameraBlocker;

    private bool isEnabled;
    private bool isRotating;
    private float targetAngle;

    /// <summary>
    /// Gets or sets a value indicating whether dragging turns the camera.
    /// </summary>
    public override bool IsEnabled
    {
        get
        {
            return this.isEnabled;
        }

        set
        {
            this.isEnabled = value;
            this.isRotating = false;
        }
    }

    private Transform RotatingTransform
    {
        get { return this.rotatingTransform != null ? this.rotatingTransform : this.transform; }
    }

    private void OnEnable()
    {
        FingerGestures.OnDragMove += this.FingerGestures_OnDragMove;
    }

    private void OnDisable()
    {
        FingerGestures.OnDragMove -= this.FingerGestures_OnDragMove;
    }

    private void Update()
    {
        // Only a drag turns the camera, so the camera's own animations are left alone between drags.
        if (!this.isEnabled || !this.isRotating)
        {
            return;
        }

        Vector3 angles = this.RotatingTransform.eulerAngles;
        float angle = Mathf.LerpAngle(angles.y, this.targetAngle, this.smoothnessFactor);
        this.RotatingTransform.eulerAngles = new Vector3(angles.x, angle, angles.z);

        if (Mathf.Abs(Mathf.DeltaAngle(angle, this.targetAngle)) < 0.01f)
        {
            this.isRotating = false;
        }
    }

    private float ClampAngle(float angle)
    {
        if (this.cameraBlocker == null)
        {
            return angle;
        }

        // The angle is brought into -180..180 so that the limits compare with it.
        float signedAngle = Mathf.DeltaAngle(0f, angle);
        return Mathf.Clamp(signedAngle, this.cameraBlocker.MinHorizontalAngle, this.cameraBlocker.MaxHorizontalAngle);
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (!this.isEnabled)
        {
            return;
        }

        if (!this.isRotating)
        {
            this.targetAngle = this.RotatingTransform.eulerAngles.y;
        }

        float screenWidth = Screen.width > 0 ? Screen.width : PATTERN_SCREEN_WIDTH;
        this.targetAngle = this.ClampAngle(this.targetAngle + delta.x / screenWidth * this.degreesPerScreen);
        this.isRotating = true;
    }
}
