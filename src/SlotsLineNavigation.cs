using System;
using System.Collections.Generic;

using UnityEngine;

using Object = UnityEngine.Object;

/// <summary>
/// Used to provide slots navigation by spinning camera around them.
/// </summary>
/// <remarks>
/// Sub-navigation is not provided.
/// </remarks>
public sealed class SlotsLineNavigation : MonoBehaviour
{
    public event Action<ISoldier> SoldierSelected;

    private const float CAMERA_FOCUS_DURATION = 0.6f;

    private const float EPSILON = 0.01f;

    #region Memvers

    /// <summary>
    /// Script controlling camera transition inside some plane.
    /// </summary>
    [Tooltip("Script controlling camera transition inside some plane.")]
    [SerializeField]
    private CameraXYSlideController cameraController;

    /// <summary>
    /// Camera which is under control.
    /// </summary>
    [Tooltip("Camera which is under control.")]
    [SerializeField]
    private Camera cam;

    /// <summary>
    /// <see cref="initialCameraPivot"/>
    /// </summary>
    [SerializeField]
    [Tooltip("Pivot of the camera when it is not focused on some slot.")]
    private Transform initialCameraPivot;

    /// <summary>
    /// If true then some slot is selected in a raw.
    /// </summary>
    private bool isSlotSelected;

    private SoldierSlotsSwitcher soldierSwitcher;
 
    /// <summary>
    /// Camera target offset.
    /// </summary>
    [Tooltip("Camera target offset.")]
    [SerializeField]
    private Vector3 lookOffset = Vector3.zero;

    /// <summary>
    /// Starts as an empty array so the handler loops work before the first SetSlots.
    /// </summary>
    private IList<SoldierSlot> currentSlots = new SoldierSlot[0];

    #endregion Members

    #region Public methods

    /// <summary>
    /// Sets the switcher used to move between soldier slots.
    /// </summary>
    /// <param name="soldierSwitcher">Switcher to set.</param>
    public void SetSwitcher(SoldierSlotsSwitcher soldierSwitcher)
    {
        // Unsubscribes from the old switcher before replacing it, so it stops driving this camera.
        this.RemoveSwitcherEventHandlers();
        this.soldierSwitcher = soldierSwitcher;
        this.AddSwitcherEventHandlers();
    }

    /// <summary>
    /// Sets new soldier slots on which the soldiers stand on.
    /// </summary>
    /// <param name="orderedSlots">Slots to set.</param>
    /// <exception cref="System.ArgumentNullException">
    /// If the list of slots is null.
    /// </exception>
    /// <exception cref="System.ArgumentException">
    /// If the list of slots is empty.
    /// </exception>
    public void SetSlots(IList<SoldierSlot> orderedSlots)
    {
        AssertUtils.NotNull(orderedSlots, "Soldier slots");

        if (orderedSlots.Count == 0)
        {
            throw new ArgumentException("The list of slots to navigate through must not be empty.");
        }

        // The switcher must already be set through SetSwitcher, or this Initialize call fails.
        this.SetupNavigation(orderedSlots);
        this.soldierSwitcher.Initialize(orderedSlots);
    }

    /// <summary>
    /// Says camera to look at a specific point.
    /// </summary>
    /// <param name="lookAtPoint">The point to look at.</param>
    public void LookAt(Vector3 lookAtPoint)
    {
        // With no slots, the camera is not movable and is released to the look-at pivot.
        this.SetInitialCameraPivot(lookAtPoint);
        this.SetupNavigation(new SoldierSlot[0]);
    }

    /// <summary>
    /// Releases camera after soon as it was focused on some soldier slot.
    /// </summary>
    public void ReleaseCameraFocus()
    {
        this.ReleaseCameraFocus(false);
    }

    #endregion Public methods

    #region Private methods

    private void AddSwitcherEventHandlers()
    {
        this.soldierSwitcher.MovedForward += this.SoldierSwitcher_MoveForward;
        this.soldierSwitcher.MovedBackward += this.SoldierSwitcher_MoveBackward;
    }

    private void RemoveSwitcherEventHandlers()
    {
        if (this.soldierSwitcher)
        {
            this.soldierSwitcher.MovedForward -= this.SoldierSwitcher_MoveForward;
            this.soldierSwitcher.MovedBackward -= this.SoldierSwitcher_MoveBackward;
        }
    }

    /// <summary>
    /// Setups the controller with a specified soldier slots.
    /// </summary>
    /// <param name="orderedSlots">The slots to setup controller with.</param>
    private void SetupNavigation(IList<SoldierSlot> orderedSlots)
    {
        this.CacheSlots(orderedSlots);
        // The camera controller is set up before the release, so the release tweens to the pivot
        // just computed.
        this.InitializeCameraControler(orderedSlots);
        // The release is instant, so the camera snaps to the new pivot without tweening.
        this.ReleaseCameraFocus(true);
    }

    /// <summary>
    /// Caches the slots, so that they can be used outside this method.
    /// </summary>
    /// <param name="slots">The collection of soldier slots to cache.</param>
    private void CacheSlots(IList<SoldierSlot> slots)
    {
        // Unsubscribes from the old slots first, so a replaced slot cannot select through this
        // navigation.
        this.RemoveSlotsEventHandlers();
        this.currentSlots = slots;
        this.AddSlotsEventHandlers();
    }

    private void AddSlotsEventHandlers()
    {
        foreach (SoldierSlot slot in this.currentSlots)
        {
            slot.Selected += this.Slot_Selected;
        }
    }

    private void RemoveSlotsEventHandlers()
    {
        foreach (SoldierSlot slot in this.currentSlots)
        {
            slot.Selected -= this.Slot_Selected;
        }
    }

    /// <summary>
    /// Initializes the camera controler with starting limitations.
    /// </summary>
    /// <param name="orderedSlots">The slots from where starting limitations will be taken.</param>
    private void InitializeCameraControler(IList<SoldierSlot> orderedSlots)
    {
        this.SetupCameraMovement(orderedSlots);

        // Empty slot lists leave the pivot unchanged; LookAt sets it separately.
        if (orderedSlots.Count > 0)
        {
            Vector3 lookAtPosition = this.GetSlotsCenter(orderedSlots);
            this.SetInitialCameraPivot(lookAtPosition);
        }
    }

    /// <summary>
    /// Enables or disables camera movement and setup its bounds depending on given slots.
    /// </summary>
    /// <param name="orderedSlots">The collection of slots.</param>
    private void SetupCameraMovement(IList<SoldierSlot> orderedSlots)
    {
        // This reads currentSlots, so CacheSlots must run before it. With more than 6 slots, at
        // least two exist for the bounds below.
        bool isCamStatic = this.IsSlotsFitScreen();
        this.cameraController.IsEnabled = !isCamStatic;

        if (!isCamStatic)
        {
            SoldierSlot firstSoldierSlot = orderedSlots[0];
            SoldierSlot secondSoldierSlot = orderedSlots[1];
            Vector3 firstPoint0 = firstSoldierSlot.transform.position;
            Vector3 basisVectorPoint = secondSoldierSlot.transform.position;
            // The first two slots define the slide axis bounds.
            this.cameraController.SetXYBounds(firstPoint0, basisVectorPoint);
        }
    }

    private void SetInitialCameraPivot(Vector3 lookAtPosition)
    {
        // Only the pivot's x coordinate moves to the look point; its height and depth are kept.
        this.initialCameraPivot.position += new Vector3(
            ((-this.initialCameraPivot.position.x + lookAtPosition.x)),
            0,
            0);

        // Sets camera XOZ pivot to look directly to the middle of blocks.
        Vector3 lookDir = lookAtPosition - this.initialCameraPivot.position;
        // Rotates the pivot's forward axis onto the look point, applied on top of its current
        // rotation.
        Quaternion rotation = Quaternion.FromToRotation(this.initialCameraPivot.forward, lookDir);
        this.initialCameraPivot.rotation = rotation * this.initialCameraPivot.rotation;
    }

    /// <summary>
    /// Determines whether all the slots fit in the screen.
    /// </summary>
    /// <returns>True, if there are 6 or fewer slots.</returns>
    private bool IsSlotsFitScreen()
    {
        return this.currentSlots.Count <= 6;
    }

    /// <summary>
    /// Gets the slots geometrical center.
    /// </summary>
    /// <returns>Expected camera look point.</returns>
    /// <param name="orderedSlots">The collection of soldier slots.</param>
    private Vector3 GetSlotsCenter(IList<SoldierSlot> orderedSlots)
    {
        if (orderedSlots.Count > 1)
        {
            SoldierSlot leftSlot = orderedSlots[0];
            SoldierSlot rightSlot = orderedSlots[orderedSlots.Count - 1];

            // The center is the midpoint of the first and last slots, so the list is assumed to be
            // ordered along the line.
            return (rightSlot.transform.position + leftSlot.transform.position) / 2 + this.lookOffset;
        }
        else
        {
            return orderedSlots[0].transform.position + this.lookOffset;
        }
    }

    /// <summary>
    /// Releases the camera so that it could observe other trooper, if current one is focused on some particular trooper.
    /// </summary>
    private void ReleaseCameraFocus(bool isInstantRelease)
    {
        this.isSlotSelected = false;
        this.TweenCamera(this.initialCameraPivot, isInstantRelease);
    }

    private void TweenCamera(Transform to, bool isInstant = false)
    {
        // Snaps instead of tweening when the camera is already within EPSILON of the target, or
        // when an instant move is requested.
        if (Vector3.Distance(this.cam.transform.position, to.position) < EPSILON || isInstant)
        {
            this.cam.transform.position = to.position;
            this.cam.transform.rotation = to.rotation;
        }
        else
        {
            TweenTransform.Begin(
                this.cam.gameObject,
                CAMERA_FOCUS_DURATION,
                this.cam.transform,
                to);
        }
    }

    /// <summary>
    /// Focuses on specified slot.
    /// </summary>
    /// <param name="slot">The slot to focus on</param>
    private void FocusOnSlot(SoldierSlot slot)
    {
        // The selected event fires before the camera starts moving.
        this.OnSoldierSelected(slot.Soldier);

        this.TweenCamera(slot.CameraPivot);
    }

    #endregion Private methods

    #region Event Handlers

    private void Slot_Selected(SoldierSlotSelectedEventArgs e)
    {
        // While a slot is focused, further slot taps are ignored; the switcher must be used to
        // move, or the focus released.
        if (this.isSlotSelected)
        {
            return;
        }

        this.isSlotSelected = true;

        this.soldierSwitcher.SetCurrentObject(e.Slot);
        this.FocusOnSlot(e.Slot);
    }

    private void SoldierSwitcher_MoveBackward(SoldierSlot slot)
    {
        this.FocusOnSlot(slot);
    }

    private void SoldierSwitcher_MoveForward(SoldierSlot slot)
    {
        this.FocusOnSlot(slot);
    }

    /// <summary>
    /// Calls <see cref="SoldierSelected"/> event.
    /// </summary>
    /// <param name="soldier">Selected soldier.</param>
    private void OnSoldierSelected(ISoldier soldier)
    {
        Action<ISoldier> handler = this.SoldierSelected;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    #endregion Event handlers
}
