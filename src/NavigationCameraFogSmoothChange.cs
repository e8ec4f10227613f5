/*
 * Drives a fog tweener from how far a tracked transform is from a reference point, scaled between
 * two pattern distances that are measured once in Awake. The value is refreshed every frame while
 * the camera is in transition, and once more when it anchors so the final position is applied.
 */
using UnityEngine;

/// <summary>
/// Represents a MonoBehaviour class responsible for pattern-based smooth fog changing 
/// based on current camera direction to or from predefined point.
/// </summary>
public sealed class NavigationCameraFogSmoothChange : MonoBehaviour
{
    [SerializeField]
    private Transform actualPositionProvider;

    [SerializeField]
    private Transform distanceReferencePoint;

    [SerializeField]
    private CameraFogDistanceSmoothSetup fogTweener;

    [SerializeField]
    private Transform maxDistancePatternPivot;

    [SerializeField]
    private Transform minDistancePatternPivot;

    [SerializeField]
    private bool allowFogOnMaxDistance = true;

    private float maxPatternDistance;
    private float minPatternDistance;

    private MilitaryBaseCameraManager MilitaryBaseCameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private void Awake()
    {
        MilitaryBaseCameraManager.CameraAnchored += CameraManager_CameraAnchored;

        // The pivot positions are read only here, so moving the pivots later has no effect.
        maxPatternDistance = (distanceReferencePoint.position - maxDistancePatternPivot.position).magnitude;
        minPatternDistance = (distanceReferencePoint.position - minDistancePatternPivot.position).magnitude;
    }

    private void Update()
    {
        if (MilitaryBaseCameraManager.IsCameraInTransition)
        {
            fogTweener.FogDistanceNormalizedValue = GetNormalizedDistance();
        }
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        fogTweener.FogDistanceNormalizedValue = GetNormalizedDistance();
    }

    private float GetNormalizedDistance()
    {
        var actualDistance = (actualPositionProvider.position - distanceReferencePoint.position).magnitude;
        // For example, with min 10, max 30 and actual 25, the result is (25 - 10) / 20 = 0.75. It
        // is clamped to the range 0 to 1, then inverted to 0.25 when allowFogOnMaxDistance is
        // true.
        var result = (actualDistance - minPatternDistance) / (maxPatternDistance - minPatternDistance);
        var clampedresult = Mathf.Clamp01(result);
        return allowFogOnMaxDistance ? 1f - clampedresult : clampedresult;
    }
}
