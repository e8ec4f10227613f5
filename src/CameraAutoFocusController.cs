/*
 * Keeps the battle camera framing every alive soldier, or a single focus point, while auto-focus
 * is on. Each LateUpdate measures how close the outermost soldiers come to the screen's side
 * edges. It then nudges the camera's normalized position on its path down when they are too close
 * or off-screen, and up when they are far from the edges. The same pass turns the camera about the
 * world Y axis toward the middle of the soldiers' angular spread, limited by an optional
 * CameraBlocker. Movement speed comes from focusSpeed, which is also set through FocusSpeed, and
 * StartAutoFocusing and StopAutoFocusing switch the whole loop on and off.
 */
using System;
using UnityEngine;

public sealed class CameraAutoFocusController : Singleton<CameraAutoFocusController>
{
    /// <summary>
    /// Value defining the speed of auto-focusing
    /// (the more this value, the faster speed of auto-focusing).
    /// The speed of auto-focus depends linearly on this parameter.
    /// </summary>
    [Tooltip("Value defining the speed of auto-focusing (the more this value, the faster speed of auto-focusing). The speed of auto-focus depends linearly on this parameter.")]
    [SerializeField]
    private float focusSpeed = 2;

    [Tooltip("Camera which must be auto-focused on the battle.")]
    [SerializeField]
    private Camera targetCamera;

    [Tooltip("Object, which controls the normalized position of a camera.")]
    [SerializeField]
    private NormalizedPositionController normalizedPositionController;

    [Tooltip("Reference to the camera blocker, which gets the restrictions for the camera rotation.")]
    [SerializeField]
    private CameraBlocker cameraBlocker;

    /// <summary>
    /// The normalized step, which will be used to take the next target normalized position of a camera.
    /// </summary>
    [SerializeField]
    [Tooltip("The normalized step, which will be used to take the next target normalized position of a camera.")]
    private float normPositionMinChangeStep;

    /// <summary>
    /// The normalized step, which will be used to take the next target normalized position of a camera.
    /// </summary>
    [SerializeField]
    [Tooltip("The normalized step, which will be used to take the next target normalized position of a camera.")]
    private float normPositionMaxChangeStep = 0.2f;

    /// <summary>
    /// Amount of time the auto-focus should be paused, if the battle has finished.
    /// </summary>
    [SerializeField]
    [Tooltip("Amount of time the auto-focus should be paused, if the battle has finished.")]
    private float delayAfterBattleEnd = 0.2f;

    private BattleSoldierView[] aliveSoldiers;
    private Transform cachedCameraTransform;
    /// <summary>
    /// Renderer bounds of the first soldier when the cache is first filled. Their extents widen the
    /// extreme positions so a whole body, not just its pivot, stays on screen.
    /// </summary>
    private Bounds soldierBounds;

    private Quaternion targetRotation;
    private Vector3 mostLeftPosition;
    private Vector3 mostRightPosition;
    private float lerpRotationParameter;
    private float stepLerpParam;

    private float previousNormPosition;
    private float targetNormolizedPosition;
    private float changeNormPositionLerpParameter;
    private bool isAutoFocusing;
    /// <summary>
    /// Equals focusSpeed × 0.8 / 1.5. With the default focusSpeed 2 it is about 1.067 per second.
    /// </summary>
    private float transformLerpParameterFactor;
    private bool isMoving;
    /// <summary>
    /// Seconds counted in LateUpdate while no confrontation is in progress, up to
    /// delayAfterBattleEnd.
    /// </summary>
    private float delayTimePased;
    private Transform focusPoint;

    /// <summary>
    /// Pixel margins from the screen edge, set in Awake and scaled from a 1024-pixel-wide
    /// reference.
    /// </summary>
    private float maxAvailableOffset;
    private float minAvailableOffset;

    private const float MAX_SLERP_PARAMETER = 0.6f;
    private const int MAX_SOLDIER_OFFSET_FROM_SCREEN_EDGE = 40;
    private const int MIN_SOLDIER_OFFSET_FROM_SCREEN_EDGE = 10;
    private const int TARGET_SCREEN_WIDTH = 1024;
    private const float UPDATE_ROTATION_FREQUENCY_COEFFICIENT = 1.5f;
    private const float REACH_TARGET_POSITION_TIME_COEFFICIENT = 0.8f;

    public float FocusSpeed
    {
        get { return focusSpeed; }
        set
        {
            focusSpeed = value;
            // Recomputes the interpolation factor so a new speed takes effect at once.
            InitializeReadonlyFields();
        }
    }

    public bool IsEnabled
    {
        get { return isAutoFocusing; }
    }

    private Grid Grid
    {
        get { return Grid.Instance; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Example: on a 2048-pixel-wide screen the scale is 2, giving margins of 80 and 20 pixels.
        float scaleFactor = Screen.width / (float)TARGET_SCREEN_WIDTH;
        maxAvailableOffset = MAX_SOLDIER_OFFSET_FROM_SCREEN_EDGE * scaleFactor;
        minAvailableOffset = MIN_SOLDIER_OFFSET_FROM_SCREEN_EDGE * scaleFactor;
    }

    private void LateUpdate()
    {
        // LateUpdate runs after the frame's Update calls, so soldier positions read here are the
        // current ones.
        if (!isAutoFocusing)
        {
            return;
        }

        if (!Grid.IsConfrontationInProgress && delayTimePased < delayAfterBattleEnd)
        {
            delayTimePased += Time.deltaTime;
            return;
        }

        // Called before the empty check because it refreshes the alive-soldier cache, the screen
        // extremes and stepLerpParam.
        int cameraZoomState = GetCameraZoomState();

        if (aliveSoldiers == null || aliveSoldiers.Length <= 0)
        {
            return;
        }

        if (cameraZoomState != 0)
        {
            // A nonzero state re-targets every frame, resetting the interpolation to 0 from the
            // current position. Each frame therefore covers only about factor × deltaTime of one
            // step.
            ChangeTargetNormolizedPosition(cameraZoomState);
        }
        else
        {
            isMoving = false;
        }

        if (isMoving)
        {
            if (!Grid.IsConfrontationInProgress)
            {
                stepLerpParam = 0.5f;
            }

            if (changeNormPositionLerpParameter < 1)
            {
                MoveCamera();
            }
        }

        // The target rotation is recomputed and its interpolation reset every frame, so the camera
        // approaches the target by a small fraction of the remaining angle each frame.
        ChangeTargetCameraRotation();
        RotateCamera();
    }

    /// <summary>
    /// Sets a specified transform component as a focus point for the camera, which will camera stare at.
    /// Useful for staring on target during squad's linear attack.
    /// </summary>
    /// <param name="desiredFocusPoint"> Desired transform component, which should become a focus point of the camera. </param>
    public void SetFocusPoint(Transform desiredFocusPoint)
    {
        focusPoint = desiredFocusPoint;
    }

    /// <summary>
    /// Set the focus point of the camera to the null.
    /// Regular camera focus point in battle is on aggregating the battle soldiers.
    /// </summary>
    public void ResetFocusPoint()
    {
        focusPoint = null;
    }

    public void StartAutoFocusing()
    {
        Logger.Log("Camera auto-focusing has been started", FeatureType.Battle);
        InitializeReadonlyFields();
        isAutoFocusing = true;
    }

    public void StopAutoFocusing()
    {
        Logger.Log("Camera auto-focusing has been stopped", FeatureType.Battle);
        isMoving = false;
        isAutoFocusing = false;
    }

    private static float ClampAngle(float angle, float min, float max)
    {
        // Wraps the angle once into the range −180 to 180. For example, 350 becomes −10. If min is
        // greater than max, min is returned unchanged.
        if (angle < -180f)
        {
            angle += 360;
        }

        if (angle > 180f)
        {
            angle -= 360;
        }

        if (min > max)
        {
            return min;
        }

        return Mathf.Clamp(angle, min, max);
    }

    private void InitializeReadonlyFields()
    {
        cachedCameraTransform = targetCamera.transform;
        transformLerpParameterFactor = GetTransformLerpParameterFactor();
    }

    private void MoveCamera()
    {
        // The parameter runs from 0 toward 1 at transformLerpParameterFactor per second and is not
        // clamped. LateUpdate stops calling this once it reaches 1.
        changeNormPositionLerpParameter += Time.deltaTime * transformLerpParameterFactor;
        float lerpNormPosition = Mathf.Lerp(previousNormPosition, targetNormolizedPosition, changeNormPositionLerpParameter);
        normalizedPositionController.NormalizedPosition = lerpNormPosition;
    }

    private void RotateCamera()
    {
        // Example: with a factor of 1.067 at 60 fps, this is about 0.0059 of the remaining angle
        // per frame. The 0.6 cap limits the jump on a long frame.
        lerpRotationParameter += 0.33f * (Time.deltaTime * transformLerpParameterFactor);
        lerpRotationParameter = Mathf.Clamp(lerpRotationParameter, 0, MAX_SLERP_PARAMETER);
        cachedCameraTransform.rotation = Quaternion.Slerp(cachedCameraTransform.rotation, targetRotation, lerpRotationParameter);
    }

    /// <summary>
    /// Calculates the state how the camera position should be changed.
    /// </summary>
    private int GetCameraZoomState()
    {
        CacheAliveSoldiers();

        if (aliveSoldiers == null)
        {
            return 0;
        }

        int minXScreenPos = GetMinSoldierOffsetFromScreenXEdge();

        // Gives 0 when the nearest soldier sits exactly at the outer margin, rising toward 1 as it
        // nears the edge or twice the margin. For example, with margin 40, a distance of 20 gives
        // 0.5 and a distance of 0 gives 1.
        stepLerpParam = Math.Abs((minXScreenPos / maxAvailableOffset) - 1);

        for (int i = 0; i < aliveSoldiers.Length; i++)
        {
            SoldierAvatar soldierAvatar = aliveSoldiers[i].Avatar;
            // Renderer.isVisible is true when any camera renders the soldier. If one soldier is
            // not rendered, the camera backs off (returns −1) regardless of the distances.
            if (!soldierAvatar.SoldierRenderer.isVisible)
            {
                return -1;
            }
        }

        // Between the two margins the state is 0, which gives a dead zone where the camera stays
        // put.
        if (minXScreenPos <= minAvailableOffset)
        {
            return -1;
        }

        if (minXScreenPos >= maxAvailableOffset)
        {
            return 1;
        }

        return 0;
    }

    private void ChangeTargetNormolizedPosition(int direction)
    {
        previousNormPosition = normalizedPositionController.NormalizedPosition;
        // Example: current 0.5, direction −1, steps 0 and 0.2, stepLerpParam 0.5: offset −0.1 and
        // target 0.4. The target is clamped to the range 0 to 1.
        float offset = direction * Mathf.Lerp(normPositionMinChangeStep, normPositionMaxChangeStep, stepLerpParam);
        targetNormolizedPosition = normalizedPositionController.NormalizedPosition + offset;
        targetNormolizedPosition = Mathf.Clamp01(targetNormolizedPosition);
        changeNormPositionLerpParameter = 0;
        isMoving = true;
    }

    private void ChangeTargetCameraRotation()
    {
        targetRotation = GetTargetCameraRotation();
        lerpRotationParameter = 0f;
    }

    private void CacheAliveSoldiers()
    {
        BattleSoldierView[] soldiers = Grid.AliveSoldiers;

        // The cache stays null until the grid reports at least one soldier, and soldierBounds is
        // sampled only at that moment.
        if (aliveSoldiers == null)
        {
            if (soldiers.Length > 0)
            {
                aliveSoldiers = soldiers;
                soldierBounds = aliveSoldiers[0].Avatar.SoldierRenderer.bounds;
            }

            return;
        }

        int aliveSoldiersCount = soldiers.Length;
        bool isSameCounts = aliveSoldiersCount == aliveSoldiers.Length;

        if (isSameCounts)
        {
            var aliveSoldierPositions = new Dranera.PocketTroopers.Common.Position[aliveSoldiers.Length];

            for (int i = 0; i < aliveSoldiersCount; i++)
            {
                aliveSoldierPositions[i] = aliveSoldiers[i].PositionOnGrid;
            }

            foreach (var soldierPos in aliveSoldierPositions)
            {
                bool isInArray = true;

                foreach (var soldier in soldiers)
                {
                    if (soldierPos == soldier.PositionOnGrid)
                    {
                        isInArray = false;
                        break;
                    }
                }

                if (isInArray)
                {
                    break;
                }
            }
        }

        // From here on, the cache is replaced by the grid's current array on every call.
        aliveSoldiers = soldiers;
    }

    private int GetMinSoldierOffsetFromScreenXEdge()
    {
        UpdateScreenExtremeSoldiers();

        var leftPosX = (int)targetCamera.WorldToScreenPoint(mostLeftPosition).x;
        var rightPosX = (int)targetCamera.WorldToScreenPoint(mostRightPosition).x;

        // Distance in pixels from the nearer side edge. For example, width 1024, left at 100 and
        // right at 900 give min(100, 124) = 100. It is negative when a soldier is off-screen.
        return Mathf.Min(leftPosX, Screen.width - rightPosX);
    }

    private void UpdateScreenExtremeSoldiers()
    {
        // The initial values are set so that the first on-screen soldier replaces both extremes.
        int minX = Screen.width;
        int maxX = 0;

        for (int i = 0; i < aliveSoldiers.Length; i++)
        {
            Vector3 soldierPos = aliveSoldiers[i].transform.position;
            Vector3 screenPos = targetCamera.WorldToScreenPoint(soldierPos);

            if (screenPos.x < minX)
            {
                minX = (int)screenPos.x;
                mostLeftPosition = soldierPos;
            }

            if (screenPos.x > maxX)
            {
                maxX = (int)screenPos.x;
                mostRightPosition = soldierPos;
            }
        }

        float addOffsetLenght = soldierBounds.extents.magnitude;
        mostRightPosition += addOffsetLenght * cachedCameraTransform.right;
        mostLeftPosition -= addOffsetLenght * cachedCameraTransform.right;
    }

    private Quaternion GetTargetCameraRotation()
    {
        var cameraInitialRotation = cachedCameraTransform.rotation;
        float angle = GetAngleToTurnCameraByY();
        // Rotation about world Y is applied on top of the current rotation, so pitch and roll are
        // kept.
        var targetRotation = Quaternion.Euler(0, angle, 0);

        var resultRotation = targetRotation * cameraInitialRotation;

        if (cameraBlocker)
        {
            resultRotation = ApplyRestrictionsToRotation(resultRotation);
        }

        return resultRotation;
    }

    private Quaternion ApplyRestrictionsToRotation(Quaternion initialRotation)
    {
        Vector3 rotationEuler = initialRotation.eulerAngles;
        float maxHorizontalAngle = cameraBlocker.MaxHorizontalAngle;
        float minHorizontalAngle = cameraBlocker.MinHorizontalAngle;
        // eulerAngles.y lies between 0 and 360, so ClampAngle first moves it into the range −180
        // to 180 before clamping. For example, 350 becomes −10, which then fits a range of −30 to
        // 30.
        float restArgumentY = ClampAngle(rotationEuler.y, minHorizontalAngle, maxHorizontalAngle);
        Vector3 restrictedAngles = new Vector3(rotationEuler.x, restArgumentY, rotationEuler.z);
        return Quaternion.Euler(restrictedAngles);
    }

    /// <summary>
    /// Gets the angle which camera must be turned by Y axis to contain all alive soldiers in its visibility area.
    /// </summary>
    private float GetAngleToTurnCameraByY()
    {
        // The plane's normal is the camera's right vector, so the signed distance of a point from
        // it, divided by the point's horizontal distance, is the sine of its horizontal angle off
        // the view direction.
        var cameraPlane = new Plane(cachedCameraTransform.right, cachedCameraTransform.position);

        float maxAngle = float.MinValue;
        float minAngle = float.MaxValue;

        if (focusPoint != null)
        {
            Vector3 point = focusPoint.position;
            float distanceToPlane = cameraPlane.GetDistanceToPoint(point);
            float distanceToPoint = new Vector2(cachedCameraTransform.position.x - point.x, cachedCameraTransform.position.z - point.z).magnitude;
            float yAngleArgument = distanceToPlane / distanceToPoint;  // sinus of an angle which must be turned by y axis 
            // With a single point, the minimum equals the maximum, so the camera turns straight
            // toward it.
            maxAngle = minAngle = yAngleArgument;
        }
        else
        {
            for (int i = 0; i < aliveSoldiers.Length; i++)
            {
                Vector3 point = aliveSoldiers[i].transform.position;
                float distanceToPlane = cameraPlane.GetDistanceToPoint(point);
                float distanceToPoint = new Vector2(cachedCameraTransform.position.x - point.x, cachedCameraTransform.position.z - point.z).magnitude;
                float yAngleArgument = distanceToPlane / distanceToPoint;  // sinus of an angle which must be turned by y axis 

                if (yAngleArgument > maxAngle)
                {
                    maxAngle = yAngleArgument;
                }

                if (yAngleArgument < minAngle)
                {
                    minAngle = yAngleArgument;
                }
            }
        }

        var maxXZAngle = Mathf.Asin(maxAngle);
        var minXZAngle = Mathf.Asin(minAngle);

        var xzAngleBetweenBounds = (maxXZAngle - minXZAngle) * 0.5f;
        // Aims at the middle of the spread. For example, sines 0.5 and −0.1 give 30° and about
        // −5.74°, so the turn is about 12.13°.
        var xzAngle = minXZAngle + xzAngleBetweenBounds;

        return Mathf.Rad2Deg * xzAngle;
    }

    private float GetTransformLerpParameterFactor()
    {
        return (focusSpeed * REACH_TARGET_POSITION_TIME_COEFFICIENT) / UPDATE_ROTATION_FREQUENCY_COEFFICIENT;
    }
}
