using UnityEngine;

/// <summary>
/// Used to restrict camera moving in domain of the recruitment field.
/// </summary>
public sealed class RecruitFieldCameraController : CameraController
{
    /// <summary>
    /// Reference screen height: drag deltas are scaled by 768 / Screen.height so drag speed does
    /// not depend on resolution. A 1536 px screen gives a factor of 0.5.
    /// </summary>
    private const float PATTERN_SCREEN_HEIGHT = 768f;

    private const float EPSILON = 0.01f;

    #region Public fields

    /// <summary>
    /// Defines how fast the movement of a camera.
    /// </summary>
    [SerializeField]
    [Tooltip("Parameter defining how fast the movement of a camera.")]
    private float speed = 1f;

    /// <summary>
    /// Defines how smoothness the movement inertia (acceleration/deceleration) of the rotation.
    /// </summary>
    [Tooltip("Parameter defining how smooth the movement inertia (acceleration/deceleration) of the rotation is.")]
    [SerializeField]
    [Range(0.01f, 1f)]
    private float smoothnessFactor = 0.06f;

    #endregion Public fields

    /// <summary>
    /// <see cref="movingTransform"/>
    /// </summary>
    [Tooltip("Transform which is under control.")]
    [SerializeField]
    private Transform movingTransform;

    /// <summary>
    /// <see cref="startPivot"/>
    /// </summary>
    [SerializeField]
    [Tooltip("Starting extreme pivot the camera can take.")]
    private Transform startPivot;

    /// <summary>
    /// <see cref="endPivot"/>
    /// </summary>
    [SerializeField]
    [Tooltip("Ending extreme pivot the camera can take.")]
    private Transform endPivot;

    private TweenTransform currentTween;

    private bool isEnabled;

    private Vector3 targetPosition;

    private Quaternion targetRotation;

    private float screenHeightFactor = 1f;

    private bool isStatic;

    private PivotInfo defaultStartPivot;

    private PivotInfo defaultEndPivot;

    /// <summary>
    /// Parameter defining whether the current state of the controller is enabled.
    /// </summary>
    public override bool IsEnabled
    {
        get
        {
            return this.isEnabled;
        }

        // Enabling snaps the target to the current camera position and stops any running tween, so
        // the camera does not jump to a stale target.
        set
        {
            this.isEnabled = value;
            if (this.isEnabled)
            {
                this.InitializeDragging();
                this.Unlock();
            }
        }
    }

    /// <summary>
    /// Pivot where movement starts to occur.
    /// </summary>
    public PivotInfo StartMovementPivot
    {
        get
        {
            return new PivotInfo(this.startPivot, false);
        }
    }

    /// <summary>
    /// Pivot where movement ends to occur.
    /// </summary>
    public PivotInfo EndMovementPivot
    {
        get
        {
            return new PivotInfo(this.endPivot, false);
        }
    }

    /// <summary>
    /// The movement line direction.
    /// </summary>
    private Vector3 MovementLineDirection
    {
        get
        {
            return (this.endPivot.position - this.startPivot.position).normalized;
        }
    }

    private Vector3 TargetPosition
    {
        get
        {
            return this.targetPosition;
        }

        // All target writes go through here. When static, the target is pinned to the start
        // pivot's position and rotation; otherwise it is projected and clamped onto the segment
        // between the pivots.
        set
        {
            if (this.isStatic)
            {
                this.targetPosition = this.startPivot.position;
                this.targetRotation = this.startPivot.rotation;
            }
            else
            {
                this.targetPosition = this.GetClosestPositionOnTheMovementLine(value);
            }
        }
    }

    #region MonoBehaviour methods

    private void Awake()
    {
        // This factor is computed once, so a later change of resolution is not reflected.
        this.screenHeightFactor = PATTERN_SCREEN_HEIGHT / Screen.height;
        // Copies the pivots' initial pose so the Reset methods can restore it after the Setup
        // methods move the pivots.
        this.defaultStartPivot = new PivotInfo(this.startPivot.position, this.startPivot.rotation);
        this.defaultEndPivot = new PivotInfo(this.endPivot.position, this.endPivot.rotation);
    }

    private void Update()
    {
        if (!this.isEnabled)
        {
            return;
        }

        Vector3 oldPosition = this.movingTransform.position;
        // Reprojects the target each frame, because the pivots may have moved since it was set.
        this.RefreshTargetPosition();

        if (this.isStatic)
        {
            this.ApplyMovement();
        }
        else if (Mathf.Abs(((oldPosition - this.targetPosition).magnitude)) > EPSILON)
        {
            this.ApplyMovement();
        }

        this.ApplyRotation();
    }

    private void OnEnable()
    {
        this.AddEventHandlers();
    }

    private void OnDisable()
    {
        this.RemoveEventHandlers();
    }

    #endregion

    /// <summary>
    /// Finalizes current movement and starts movement animation to the specified position.
    /// </summary>
    /// <param name="targetPivot">Target pivot.</param>
    /// <param name="duration">Duration of the tween.</param>
    public void MoveCameraTo(Transform targetPivot, float duration)
    {
        // Stopping first resets the drag target to the current position and disables the previous
        // tween before the new one starts.
        this.StopMovement();
        this.currentTween = TweenTransform.Begin(this.movingTransform.gameObject, duration, this.movingTransform, targetPivot);
    }

    /// <summary>
    /// Stops all controller.
    /// </summary>
    public void StopMovement()
    {
        // Setting the target to the current position cancels any pending drag movement.
        this.TargetPosition = this.movingTransform.position;

        if (this.currentTween)
        {
            this.currentTween.enabled = false;
        }
    }

    /// <summary>
    /// Sets the start pivot to the initial position.
    /// </summary>
    public void ResetStartPivot()
    {
        this.startPivot.position = this.defaultStartPivot.Position;
        this.startPivot.rotation = this.defaultStartPivot.Rotation;
        this.isStatic = false;
        // Reprojects the existing target onto the restored line.
        this.RefreshTargetPosition();
    }

    /// <summary>
    /// Sets the end pivot to the initial position.
    /// </summary>
    public void ResetEndPivot()
    {
        this.endPivot.position = this.defaultEndPivot.Position;
        this.endPivot.rotation = this.defaultEndPivot.Rotation;
        this.isStatic = false;
        this.RefreshTargetPosition();
    }

    /// <summary>
    /// Setups the movement adjoint to movement beginning.
    /// </summary>
    /// <param name="position">Position of the start movement pivot.</param>
    /// <param name="rotation">Rotation of the start movement pivot.</param>
    public void SetupStartPivot(Vector3 position, Quaternion rotation)
    {
        this.startPivot.position = position;
        this.startPivot.rotation = rotation;

        // Pivots closer together than EPSILON make the camera static, which pins it to the start
        // pivot.
        this.isStatic = this.IsCameraStatic();
        this.RefreshTargetPosition();
    }

    /// <summary>
    /// Setups the movement adjoint to movement ending.
    /// </summary>
    /// <param name="position">Position of the end movement pivot.</param>
    /// <param name="rotation">Rotation of the end movement pivot.</param>
    public void SetupEndPivot(Vector3 position, Quaternion rotation)
    {
        this.endPivot.position = position;
        this.endPivot.rotation = rotation;

        this.isStatic = this.IsCameraStatic();
        this.RefreshTargetPosition();
    }

    /// <summary>
    /// Finds the closest position on the movement line to the specified position. If <see cref="isStatic"/> is true, then always returns position of a built-in <see cref="startPivot"/>.
    /// </summary>
    /// <returns>The closest position to movement line.</returns>
    /// <param name="position">Position relative to which closing position will be determined.</param>
    /// <param name="toClamp">
    /// If <c>true</c> the result will be clamped between two ends of movement line.
    /// If <c>false</c> the result will be point of the line where position is mapping on it.
    /// </param>
    public Vector3 GetClosestPositionOnTheMovementLine(Vector3 position, bool toClamp = true)
    {
        if (this.isStatic)
        {
            return this.startPivot.position;
        }

        // With clamping, points beyond either end map to that end's pivot.
        float normalizedPosition = this.GetNormalizedPosition(position, toClamp);

        return this.startPivot.position * (1f - normalizedPosition) + this.endPivot.position * normalizedPosition;
    }

    public PivotInfo GetClosestPivotOnTheMovementLine(Vector3 position, bool toClamp = true)
    {
        if (this.isStatic)
        {
            return this.StartMovementPivot;
        }

        float normalizedPosition = this.GetNormalizedPosition(position, toClamp);

        Vector3 pivotPosition = this.startPivot.position * (1f - normalizedPosition) + this.endPivot.position * normalizedPosition;
        Quaternion pivotRotation = this.GetRotationOnTheLine(normalizedPosition);

        return new PivotInfo(pivotPosition, pivotRotation);
    }

    private bool IsCameraStatic()
    {
        // The static check also prevents a divide by zero in GetProjection and
        // GetNormalizedPosition, where a zero-length line would be used.
        float distance = (this.startPivot.position - this.endPivot.position).magnitude;
        return distance <= EPSILON;
    }

    private void RefreshTargetPosition()
    {
        // Reassigning the current value through the property re-applies the static pin or the line
        // projection.
        this.TargetPosition = this.targetPosition;
    }

    private void AddEventHandlers()
    {
        FingerGestures.OnDragBegin += this.FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove += this.FingerGestures_OnDragMove;
    }

    private void RemoveEventHandlers()
    {
        FingerGestures.OnDragBegin -= this.FingerGestures_OnDragBegin;
        FingerGestures.OnDragMove -= this.FingerGestures_OnDragMove;
    }

    private void InitializeDragging()
    {
        this.TargetPosition = this.movingTransform.position;
    }

    private void Unlock()
    {
        this.StopMovement();
    }

    /// <summary>
    /// Rotates the transform to the current needed rotation from target rotation.
    /// </summary>
    private void ApplyRotation()
    {
        if (!this.isStatic)
        {
            // The rotation follows the camera's actual position along the line, not the target, so
            // it stays in step with the smoothed movement.
            float normalizedPosition = this.GetNormalizedPosition(this.movingTransform.position);
            this.targetRotation = this.GetRotationOnTheLine(normalizedPosition);
        }

        // Slerp with a fixed factor each frame gives exponential easing that depends on frame
        // rate.
        Quaternion desiredRotation = Quaternion.Slerp(this.movingTransform.rotation, this.targetRotation, this.smoothnessFactor);
        this.movingTransform.rotation = desiredRotation;
    }

    /// <summary>
    /// Moves the transform to the current needed position from target position.
    /// </summary>
    private void ApplyMovement()
    {
        Vector3 desiredPosition = Vector3.Lerp(this.movingTransform.position, this.targetPosition, this.smoothnessFactor);
        this.movingTransform.position = desiredPosition;
    }

    /// <summary>
    /// Gets the vector projection of one vector on another.
    /// </summary>
    /// <returns>The projection point.</returns>
    /// <param name="linePoint1">The first start point of the line on which projection is to occur.</param>
    /// <param name="linePoint2">The second start point of the line on which projection is to occur.</param>
    /// <param name="point">Point which projection to get.</param>
    private Vector3 GetProjection(Vector3 linePoint1, Vector3 linePoint2, Vector3 point)
    {
        Vector3 direction = linePoint2 - linePoint1;
        float directionMagnitude = direction.magnitude;
        Vector3 lineDirectionUnit = direction / directionMagnitude;

        // The offset is measured from startPivot, not linePoint1; the result is only correct when
        // linePoint1 is the start pivot, as in the only caller.
        Vector3 rayFirstPointToPount = point - this.startPivot.position;
        float rayLength = Vector3.Dot(rayFirstPointToPount, direction) / directionMagnitude;
        return linePoint1 + lineDirectionUnit * rayLength;
    }

    /// <summary>
    /// Gets the normalized position of any point relative to movement line.
    /// </summary>
    /// <returns>A value from [<c> 0 </c>; <c> 1 </c>] interval, where<c> 0 </c> stands for <see cref="startPivot"/> coordinates and <c> 1 </c> stands for <see cref="endPivot"/> coordinates.</returns>
    /// <param name="position">Position.</param>
    /// <param name="toClamp">True, if needed to clamp the value of normalized position between 0 and 1.</param>
    private float GetNormalizedPosition(Vector3 position, bool toClamp = true)
    {
        Vector3 projectedPoint = this.GetProjection(this.startPivot.position, this.endPivot.position, position);
        // The distance is signed so that points before the start pivot give negative values, which
        // unclamped callers keep.
        bool isNegativeProjection = Vector3.Dot(projectedPoint - this.startPivot.position, this.endPivot.position - this.startPivot.position) < 0;
        float lineLength = Vector3.Distance(this.startPivot.position, this.endPivot.position);
        int sign = isNegativeProjection ? -1 : 1;
        float projectedVectorLength = sign * (projectedPoint - this.startPivot.position).magnitude;

        // Gets the value where 0 stands for local zero point and 1 stands for 100 on local scope.        
        float normalizedPosition = projectedVectorLength / lineLength;
        return toClamp ? Mathf.Clamp01(normalizedPosition) : normalizedPosition;
    }

    /// <summary>
    /// Gets the movement line inner rotation.
    /// </summary>
    /// <returns>Rotation.</returns>
    /// <param name="normalizedPosition">Normalized position. 0 stands for <see cref="startPivot"/> rotation, 1 stands for endPivot rotation.</param>
    private Quaternion GetRotationOnTheLine(float normalizedPosition)
    {
        return Quaternion.Lerp(this.startPivot.rotation, this.endPivot.rotation, normalizedPosition);
    }

    #region Event handlers

    /// <summary>
    /// Called when dragging began.
    /// </summary>
    /// <param name="fingerPos">Finger position.</param>
    /// <param name="startPos">Start position of the touch raycast.</param>
    private void FingerGestures_OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        if (!this.isEnabled)
        {
            return;
        }

        this.InitializeDragging();
    }

    /// <summary>
    /// Called when dragging moved.
    /// </summary>
    /// <param name="fingerPos">Finger position.</param>
    /// <param name="delta">Delta of the move.</param>
    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (!this.isEnabled)
        {
            return;
        }

        // The drag is inverted, so dragging the finger left moves the camera toward the end pivot
        // along the line.
        float mouseDragDeltaX = -delta.x;
        // Only horizontal drag moves the camera. A 100 px drag with speed 1, factor 0.5 and
        // deltaTime 0.02 moves it by 1 unit.
        float cameraDeltaX = mouseDragDeltaX * this.speed * this.screenHeightFactor * Time.deltaTime;
        this.TargetPosition += cameraDeltaX * this.MovementLineDirection;
    }

    #endregion
}
