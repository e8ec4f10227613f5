using UnityEngine;

/// <summary>
/// Lets the player slide a camera by dragging, inside a rectangle of a plane. The plane is given
/// by an origin and a basis point: its x axis runs from the origin to the basis point, its y axis
/// upwards, and its unit is the distance between the two points (for example the distance between
/// two soldier slots), so the bounds are set in the inspector in such units.
/// </summary>
public sealed class CameraXYSlideController : CameraController
{
    /// <summary>
    /// Reference screen height: drag deltas are scaled by it over the screen's height, so the drag
    /// speed does not depend on the resolution.
    /// </summary>
    private const float PATTERN_SCREEN_HEIGHT = 768f;

    private const float EPSILON = 0.0001f;

    [SerializeField]
    [Tooltip("Transform which is under control.")]
    private Transform movingTransform;

    [SerializeField]
    [Tooltip("Parameter defining how fast the movement of a camera is.")]
    private float speed = 1f;

    [SerializeField]
    [Range(0.01f, 1f)]
    [Tooltip("Parameter defining how smooth the movement inertia is.")]
    private float smoothnessFactor = 0.1f;

    [SerializeField]
    [Tooltip("Smallest x of the camera, in basis units from the origin.")]
    private float minX = 0f;

    [SerializeField]
    [Tooltip("Largest x of the camera, in basis units from the origin.")]
    private float maxX = 1f;

    [SerializeField]
    [Tooltip("Smallest y of the camera, in basis units from the origin.")]
    private float minY = 0f;

    [SerializeField]
    [Tooltip("Largest y of the camera, in basis units from the origin.")]
    private float maxY = 0f;

    private bool isEnabled;
    private bool hasBounds;
    private Vector3 origin;
    private Vector3 axisX = Vector3.right;
    private Vector3 axisY = Vector3.up;
    private float unit = 1f;
    private Vector3 targetPosition;
    private float screenHeightFactor = 1f;
    private bool isSliding;

    /// <summary>
    /// Gets or sets a value indicating whether dragging slides the camera. Enabling takes the
    /// camera's current place as the target.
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
            this.isSliding = false;
            if (value)
            {
                this.targetPosition = this.ClampPosition(this.MovingTransform.position);
            }
        }
    }

    private Transform MovingTransform
    {
        get { return this.movingTransform != null ? this.movingTransform : this.transform; }
    }

    private void Awake()
    {
        this.screenHeightFactor = Screen.height > 0 ? PATTERN_SCREEN_HEIGHT / Screen.height : 1f;
        this.targetPosition = this.MovingTransform.position;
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
        // Only a drag moves the camera, so tweens of the camera between drags are left alone.
        if (!this.isEnabled || !this.isSliding)
        {
            return;
        }

        Transform moving = this.MovingTransform;
        moving.position = Vector3.Lerp(moving.position, this.targetPosition, this.smoothnessFactor);
        if ((moving.position - this.targetPosition).magnitude <= EPSILON)
        {
            moving.position = this.targetPosition;
            this.isSliding = false;
        }
    }

    /// <summary>
    /// Sets the plane of the slide: its origin, and the point that gives the x axis and the unit.
    /// </summary>
    /// <param name="originPoint">The origin of the plane.</param>
    /// <param name="basisPoint">The point one unit along the x axis.</param>
    public void SetXYBounds(Vector3 originPoint, Vector3 basisPoint)
    {
        Vector3 basis = basisPoint - originPoint;
        if (basis.magnitude < EPSILON)
        {
            this.hasBounds = false;
            return;
        }

        this.origin = originPoint;
        this.unit = basis.magnitude;
        this.axisX = basis / this.unit;

        // The y axis is the world's up made square to the x axis; an upright x axis takes the
        // world's forward instead.
        Vector3 up = Vector3.up - this.axisX * Vector3.Dot(Vector3.up, this.axisX);
        if (up.magnitude < EPSILON)
        {
            up = Vector3.forward - this.axisX * Vector3.Dot(Vector3.forward, this.axisX);
        }

        this.axisY = up.normalized;
        this.hasBounds = true;
        this.targetPosition = this.ClampPosition(this.targetPosition);
    }

    /// <summary>
    /// Gets the pivot nearest to the desired one that the camera may take: the same rotation, at
    /// the desired position brought inside the bounds.
    /// </summary>
    /// <param name="desiredPivot">The pivot wanted.</param>
    public PivotInfo GetClosestAvailablePivot(PivotInfo desiredPivot)
    {
        return new PivotInfo(this.ClampPosition(desiredPivot.Position), desiredPivot.Rotation);
    }

    private Vector3 ClampPosition(Vector3 position)
    {
        if (!this.hasBounds)
        {
            return position;
        }

        Vector3 offset = position - this.origin;
        float x = Vector3.Dot(offset, this.axisX) / this.unit;
        float y = Vector3.Dot(offset, this.axisY) / this.unit;
        Vector3 rest = offset - this.axisX * (x * this.unit) - this.axisY * (y * this.unit);

        float clampedX = Mathf.Clamp(x, Mathf.Min(this.minX, this.maxX), Mathf.Max(this.minX, this.maxX));
        float clampedY = Mathf.Clamp(y, Mathf.Min(this.minY, this.maxY), Mathf.Max(this.minY, this.maxY));

        return this.origin + rest + this.axisX * (clampedX * this.unit) + this.axisY * (clampedY * this.unit);
    }

    private void FingerGestures_OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (!this.isEnabled)
        {
            return;
        }

        // The drag is inverted: dragging the picture left moves the camera right.
        if (!this.isSliding)
        {
            this.targetPosition = this.MovingTransform.position;
        }

        float factor = this.speed * this.screenHeightFactor * Time.deltaTime;
        Vector3 move = -(this.axisX * delta.x + this.axisY * delta.y) * factor;
        this.targetPosition = this.ClampPosition(this.targetPosition + move);
        this.isSliding = true;
    }
}
