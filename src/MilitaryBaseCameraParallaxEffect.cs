/*
 * Turns the camera shifter on or off as the camera navigates. It is off while navigation runs and
 * comes back on after arrival at any anchor except the map. If the parallax feature flag is off at
 * Awake, the shifter is disabled once and no camera events are hooked.
 */
using UnityEngine;

/// <summary>
/// Single responsibility: enable/disable camera parallax for effect for current anchor
/// </summary>
public sealed class MilitaryBaseCameraParallaxEffect : MonoBehaviour
{
    #region Fields and Properties

    [SerializeField]
    [Tooltip("Object responsible for camera shifting.")]
    private GameObjectBoundedShifter cameraShifter;

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    #endregion

    private void Awake()
    {
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsCameraParallaxEnabled)
        {
            CameraManager.NavigationStarted += CameraManager_NavigationStarted;
            CameraManager.CameraAnchored += CameraManager_CameraAnchored;
            cameraShifter.SetEnabled(true);
        }
        else
        {
            cameraShifter.SetEnabled(false);
        }
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        cameraShifter.SetEnabled(CanEnableParallax(anchor));
    }

    private bool CanEnableParallax(CameraAnchor anchor)
    {
        // The map is the only anchor where parallax stays off after arrival.
        return anchor.Id != MilitaryBaseCameraAnchorId.Map;
    }

    private void CameraManager_NavigationStarted(CameraAnchor anchor)
    {
        cameraShifter.SetEnabled(false);
    }
}
