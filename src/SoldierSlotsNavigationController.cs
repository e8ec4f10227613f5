using System.Collections;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Takes the base's camera to a soldier of the player's army: to the room the soldier is in, then
/// to the camera pivot of the soldier's slot, and opens the soldier's screen when asked.
/// </summary>
public sealed class SoldierSlotsNavigationController : Singleton<SoldierSlotsNavigationController>
{
    [SerializeField]
    [Tooltip("Seconds the camera takes to come to the soldier.")]
    private float focusDuration = 0.6f;

    private Transform currentSoldierPivot;

    /// <summary>
    /// Gets a value indicating whether the camera is on its way to a soldier.
    /// </summary>
    public bool IsNavigationInProgress { get; private set; }

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    /// <summary>
    /// Takes the camera to the soldier.
    /// </summary>
    /// <param name="soldier">The soldier.</param>
    /// <param name="isInstant">True to put the camera there at once.</param>
    /// <param name="isShowSoldierScreen">True to open the soldier's screen as the camera sets off.</param>
    public void FocusOnSoldier(Soldier soldier, bool isInstant = false, bool isShowSoldierScreen = true)
    {
        RoomName room;
        SoldierSlot slot = Singleton<PlayerSoldierSlotsController>.Instance.FindSlot(soldier, out room);
        if (slot == null)
        {
            Logger.LogWarning(string.Format("No slot holds the soldier {0}; the camera stays.", soldier.Id), "UI");
            if (isShowSoldierScreen)
            {
                MenuScreensController.MilitaryBase.ShowSoldier(soldier);
            }

            return;
        }

        StopAllCoroutines();
        this.currentSoldierPivot = slot.CameraPivot != null ? slot.CameraPivot : slot.SoldierPivot;
        this.IsNavigationInProgress = true;
        StartCoroutine(this.Focus(soldier, room, isInstant, isShowSoldierScreen));
    }

    /// <summary>
    /// Gets the camera pivot of the soldier the camera went to last, or the camera's own transform
    /// before any.
    /// </summary>
    public Transform GetCurrentSoldierPivot()
    {
        return this.currentSoldierPivot != null ? this.currentSoldierPivot : this.CameraManager.Camera.transform;
    }

    private IEnumerator Focus(Soldier soldier, RoomName room, bool isInstant, bool isShowSoldierScreen)
    {
        MilitaryBaseCameraManager cameraManager = this.CameraManager;
        CameraAnchor anchor = cameraManager.GetAnchor(room.ToAnchorId());
        if (anchor != null && cameraManager.CurrentAnchor != anchor)
        {
            cameraManager.SetAnchor(anchor, false);
        }

        // The screen shows as the camera sets off (its actions wait for the camera): its callers set it up in the
        // next frames, the arsenal popup's Equip picks its arsenal tab two frames later.
        if (isShowSoldierScreen)
        {
            MenuScreensController.MilitaryBase.ShowSoldier(soldier);
        }

        Transform cameraTransform = cameraManager.Camera.transform;
        if (isInstant || this.focusDuration <= 0f)
        {
            cameraTransform.position = this.currentSoldierPivot.position;
            cameraTransform.rotation = this.currentSoldierPivot.rotation;
        }
        else
        {
            TweenTransform.Begin(cameraTransform.gameObject, this.focusDuration, cameraTransform, this.currentSoldierPivot);
            yield return new WaitForSeconds(this.focusDuration);
        }

        this.IsNavigationInProgress = false;
    }
}
