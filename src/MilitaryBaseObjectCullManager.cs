/*
 * Shows and hides groups of base renderers as the camera moves between rooms. When navigation
 * starts toward an anchor, the groups needed on the way are enabled at once, and the culled object
 * is toggled after a short delay. When the camera anchors, groups that cannot be seen from that
 * room are disabled. Recruiting a soldier replays the same start and end pair for the soldier's
 * room, with the end delayed by the long fade-out time.
 */
using System.Collections;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Controls the switch of visibility for some objects in military base.
/// </summary>
public sealed class MilitaryBaseObjectCullManager : MonoBehaviour
{
    /// <summary>
    /// These are delays in seconds before the culled object's renderers are toggled. The long value
    /// is also the wait after a recruit before culling at the end of the movement.
    /// </summary>
    private const float FADEIN_TIME = 0.05f;
    private const float FADEOUT_TIME_SHORT = 0.3f;
    private const float FADEOUT_TIME_LONG = 0.4f;

    #region Fields 
    
    [SerializeField]
    private GameObject objectToCull;

    [SerializeField]
    private GameObject militaryBaseImprovements;

    [SerializeField]
    private GameObject militaryBaseSoldiers;
    
    [SerializeField]
    private GameObject reqruitSoldiers;

    private Army army;
    #endregion

    /// <summary>
    /// Cached once in Awake, so renderers added under the culled object later are not affected; the
    /// other groups are searched again on each call.
    /// </summary>
    private Renderer[] objectToCullRenderers;

    private MilitaryBaseCameraManager MilitaryBaseCameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    #region MonoBehaviour methods

    private void Awake()
    {
        army = GameContext.Game.Player.Army;

        MilitaryBaseCameraManager.NavigationStarted += Instance_NavigationStarted;
        MilitaryBaseCameraManager.CameraAnchored += Instance_CameraAnchored;

        objectToCullRenderers = objectToCull.GetComponentsInChildren<Renderer>();
    }

    private void OnDestroy()
    {
        // Checked because the manager singleton may already be gone when this object is destroyed.
        if (MilitaryBaseCameraManager != null)
        {
            MilitaryBaseCameraManager.NavigationStarted -= Instance_NavigationStarted;
            MilitaryBaseCameraManager.CameraAnchored -= Instance_CameraAnchored;
        }
    }

    private void OnDisable()
    {
        // Army events are hooked only while enabled, whereas camera events stay hooked until
        // destruction.
        army.SoldierRecruited -= Army_SoldierRecruited;
    }
    
    private void OnEnable()
    {
        army.SoldierRecruited += Army_SoldierRecruited;
    }

    #endregion

    private void Army_SoldierRecruited(Soldier soldier)
    {
        var room = soldier.GetRoom();
        var roomID = room.ToAnchorId();

        // If the soldier's room maps to RecruitmentField, recruit soldiers show at once and the
        // culled object after 0.05 s, then improvements and base soldiers are hidden after 0.4 s.
        OnCameraStartMovement(roomID);
        StartCoroutine(WaitAndCallOnCameraEndMovement(roomID));
    }

    private void Instance_CameraAnchored(CameraAnchor anchor)
    {
        OnCameraEndMovement(anchor.Id);
    }

    private void Instance_NavigationStarted(CameraAnchor anchor)
    {
        OnCameraStartMovement(anchor.Id);
    }

    private void OnCameraEndMovement(MilitaryBaseCameraAnchorId currentAnchor)
    {
        // On arrival at any listed room other than the recruitment field, the culled object and
        // recruit soldiers are hidden; any anchor not listed leaves every renderer unchanged.
        switch (currentAnchor)
        {
            case MilitaryBaseCameraAnchorId.CommandCenter:
            case MilitaryBaseCameraAnchorId.Gym:
            case MilitaryBaseCameraAnchorId.Hospital:
            case MilitaryBaseCameraAnchorId.Warehouse:
            case MilitaryBaseCameraAnchorId.HeadquartersOverview:
            case MilitaryBaseCameraAnchorId.Workbench:
            case MilitaryBaseCameraAnchorId.Map:
                EnableRenderers(objectToCullRenderers, false);
                EnableRenderersInChildren(reqruitSoldiers, false);
                break;
            case MilitaryBaseCameraAnchorId.RecruitmentField:
                EnableRenderersInChildren(militaryBaseImprovements, false);
                EnableRenderersInChildren(militaryBaseSoldiers, false);
                break;
        }
    }

    private void OnCameraStartMovement(MilitaryBaseCameraAnchorId targetAnchor)
    {
        // The culled object reappears quickly only for the recruitment field. It is hidden after
        // 0.3 s for the headquarters overview and 0.4 s for the other rooms. Any id not listed
        // changes nothing.
        switch (targetAnchor)
        {
            case MilitaryBaseCameraAnchorId.RecruitmentField:
                EnableRenderersInChildren(reqruitSoldiers, true);
                StartCoroutine(EnableRenderersAfterDelay(objectToCullRenderers, true, FADEIN_TIME));
                break;

            case MilitaryBaseCameraAnchorId.HeadquartersOverview:
                EnableRenderersInChildren(militaryBaseImprovements, true);
                EnableRenderersInChildren(militaryBaseSoldiers, true);
                StartCoroutine(EnableRenderersAfterDelay(objectToCullRenderers, false, FADEOUT_TIME_SHORT));
                break;

            case MilitaryBaseCameraAnchorId.CommandCenter:
            case MilitaryBaseCameraAnchorId.Gym:
            case MilitaryBaseCameraAnchorId.Hospital:
            case MilitaryBaseCameraAnchorId.Warehouse:
            case MilitaryBaseCameraAnchorId.Workbench:
            case MilitaryBaseCameraAnchorId.Map:
                EnableRenderersInChildren(militaryBaseImprovements, true);
                EnableRenderersInChildren(militaryBaseSoldiers, true);
                StartCoroutine(EnableRenderersAfterDelay(objectToCullRenderers, false, FADEOUT_TIME_LONG));
                break;
        }
    }

    private void EnableRenderers(Renderer[] renderers, bool isEnabled)
    {
        foreach (var renderer in renderers)
        {
            renderer.enabled = isEnabled;
        }
    }

    private void EnableRenderersInChildren(GameObject root, bool isEnabled)
    {
        var renderers = root.GetComponentsInChildren<Renderer>();
        EnableRenderers(renderers, isEnabled);
    }

    private IEnumerator EnableRenderersAfterDelay(Renderer[] renderers, bool isEnabled, float delay)
    {
        // Each call starts its own coroutine, and nothing here stops earlier ones, so delayed
        // toggles from consecutive moves all still run.
        yield return new WaitForSeconds(delay);
        
        EnableRenderers(renderers, isEnabled);
    }

    private IEnumerator WaitAndCallOnCameraEndMovement(MilitaryBaseCameraAnchorId anchorId)
    {
        yield return new WaitForSeconds(FADEOUT_TIME_LONG);

        OnCameraEndMovement(anchorId);
    }
}
