/*
 * A draggable skill icon that sorts NGUI press and drag callbacks into a tap, a hold-select or a
 * drag, and reports each outcome through the Tapped, Selected and Dropped events. A press starts a
 * 0.2 second timer. If the finger is still down when it ends, the icon is selected, handed to
 * SkillMovementPanel and nudged by a small offset. While dragging, the icon follows the finger and
 * sends OnSkillOver messages to the colliders it passes over. On release, HandleDrop raycasts from
 * the icon's screen position and tries the drop handlers in a fixed order, falling back to an
 * emptiness drop.
 */
using System;
using System.Collections;
using System.Globalization;

using Dranera.PocketTroopers.Common.Configuration;

using UnityEngine;

public sealed class SkillView : SkillIcon
{
    /// <summary>
    /// Hold delay in seconds before a press counts as a selection; see WaitAndOffset.
    /// </summary>
    private const float TIME_TO_WAIT_BEFORE_OFFSET = 0.2f;
    
    private const float AVAILABLE_SKILL_TRANSPARENCY = 1f;
    private const float UNAVAILABLE_SKILL_TRANSPARENCY = 0.4f;

    /// <summary>
    /// Shared by every SkillView and used only to read a skill's MaxLevel when colouring the level
    /// label.
    /// </summary>
    private static GameConfigProvider configProvider = new GameConfigProvider();

    [SerializeField]
    private UIWidget widget;

    [SerializeField]
    private UILabel levelLabel;

    [SerializeField]
    private UILabel soldierLevelLabel;

    [SerializeField]
    private GameObject lostIconObject;

    [SerializeField]
    private GameObject lockerIconObject;

    [SerializeField]
    private GameObject highlight;

    [SerializeField]
    private Animation interactionAnimation;

    [SerializeField]
    private bool isDraggable = true;

    private readonly Color32 normalLevelColor = new Color32(56, 45, 37, 255);

    private readonly Color32 maxLevelColor = new Color32(255, 138, 0, 255);

    /// <summary>
    /// Small world-space nudge applied when a hold is recognised. It is also folded into the finger
    /// offset, so a drag keeps the nudged position.
    /// </summary>
    private Vector3 holdDownTouchPositionOffset = new Vector3(0.01f, -0.01f, 0f);

    private bool isDragging;

    private bool isHeldDown;

    private bool isSelected;

    /// <summary>
    /// True while the widget is handed to SkillMovementPanel with its collider disabled;
    /// MoveWidgetBackward clears it.
    /// </summary>
    private bool isMovedForward;

    private Transform myTransform;

    /// <summary>
    /// Icon position minus the finger's world position at press time, plus the hold nudge.
    /// FollowFinger adds it back each drag frame, so the grab point stays under the finger.
    /// </summary>
    private Vector3 skillPositionFingerOffset;

    /// <summary>
    /// The collider that last received OnSkillOver(true) during a drag, kept so it can get
    /// OnSkillOver(false) when the pointer moves on.
    /// </summary>
    private Collider currentCollider;

    public event Action<Skill> Selected;

    public event Action<Skill> Tapped;

    public event Action<SkillDroppedEventArgs> Dropped;

    /// <summary>
    /// Gates OnPress, OnDrag and OnTweenCompleted; Initialize sets it to true.
    /// </summary>
    public bool IsInteractive { get; set; }

    public bool IsDraggable
    {
        get
        {
            return isDraggable;
        }

        set
        {
            isDraggable = value;
        }
    }

    public float WidgetOpacity
    {
        get
        {
            return widget.alpha;
        }

        set
        {
            widget.alpha = value;
        }
    }

    /// <summary>
    /// The camera NGUI is currently processing input for, used for every screen and world
    /// conversion here.
    /// </summary>
    private Camera Camera
    {
        get
        {
            return UICamera.currentCamera;
        }
    }

    private Rect ScreenRectangle
    {
        get
        {
            return new Rect(0, 0, Screen.width, Screen.height);
        }
    }

    private void Awake()
    {
        myTransform = transform;
        // The broken-skill icon stays hidden until UpdateView sees a broken skill.
        lostIconObject.SetActive(false);
    }

    /// <summary>
    /// Binds the skill and refreshes the icon and label, then makes the view interactive and hides
    /// the locker and required-level indicators.
    /// </summary>
    public override void Initialize(Skill skill)
    {
        base.Initialize(skill);
        UpdateView();
        IsInteractive = true;
        if (soldierLevelLabel)
        {
            soldierLevelLabel.gameObject.SetActive(false);
        }

        if (lockerIconObject)
        {
            lockerIconObject.SetActive(false);
        }
    }

    public void UpdateView()
    {
        // Update broken icon and level label to draw with color and not complete level indicator
        lostIconObject.SetActive(Skill.IsBroken);
        if (Skill.IsBroken)
        {
            // A broken skill also hides its ammo icon; the level label is still updated below.
            HideAmmoIcon();
        }

        if (levelLabel)
        {
            UpdateLabel(true);
        }
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowHighlight()
    {
        highlight.SetActive(true);
    }

    public void HideHighlight()
    {
        highlight.SetActive(false);
    }

    /// <summary>
    /// The locker and required-level text appear only when assignment is refused and a level is
    /// known. For example, (false, 5) shows the lock with level 5 at 0.4 opacity, while (false,
    /// null) only dims the widget to 0.4.
    /// </summary>
    public void SetAvailableSkillStatus(bool canAssignSkill, int? requiredSoldierLevel)
    {
        if (!canAssignSkill && requiredSoldierLevel != null)
        {
            lockerIconObject.SetActive(true);
            soldierLevelLabel.gameObject.SetActive(true);
            soldierLevelLabel.text = Loc.GetFormatedTranslation("MilitaryBase", "ArsenalRowLabel", requiredSoldierLevel);
        }
        else
        {
            lockerIconObject.SetActive(false);
            soldierLevelLabel.gameObject.SetActive(false);
        }
        
        WidgetOpacity = canAssignSkill ? AVAILABLE_SKILL_TRANSPARENCY : UNAVAILABLE_SKILL_TRANSPARENCY;
    }

    /// <summary>
    /// Disabling the collider keeps the icon itself from being hit by raycasts during the drag. The
    /// transform is passed to SkillMovementPanel, and MarkParentAsChanged lets NGUI recompute which
    /// panel draws the widget.
    /// </summary>
    public void MoveWidgetForward()
    {
        isMovedForward = true;
        GetComponent<Collider>().enabled = false;
        NGUITools.MarkParentAsChanged(gameObject);
        SkillMovementPanel.Instance.Attach(myTransform);
    }

    public void MoveWidgetBackward()
    {
        isMovedForward = false;
        GetComponent<Collider>().enabled = true;
        NGUITools.MarkParentAsChanged(gameObject);
        SkillMovementPanel.Instance.Detach(myTransform);
    }

    /// <summary>
    /// Returns a lifted widget to its normal place when a tween finishes, unless interaction is
    /// off.
    /// </summary>
    public void OnTweenCompleted()
    {
        if (!IsInteractive)
        {
            return;
        }

        if (isMovedForward)
        {
            MoveWidgetBackward();
        }
    }

    /// <summary>
    /// NGUI sends OnPress and OnDrag to this object; both are ignored while IsInteractive is false.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (!IsInteractive)
        {
            return;
        }

        HandlePress(isPressed);
    }

    private void OnDrag(Vector2 delta)
    {
        if (!IsInteractive)
        {
            return;
        }

        HandleDrag();
    }

    private bool TryGetDropTarget(Vector3 screenPoint, out GameObject dropTarget)
    {
        dropTarget = null;
        // UICamera.Raycast stores its hit in UICamera.lastHit, which is read straight away.
        bool gotTarget = UICamera.Raycast(screenPoint);
        if (gotTarget)
        {
            dropTarget = UICamera.lastHit.collider.gameObject;
        }

        return gotTarget;
    }

    private void HandlePress(bool isPressed)
    {
        if (isPressed)
        {
            if (interactionAnimation != null)
            {
                interactionAnimation.Play();
            }

            // The finger offset is measured now, before the delayed nudge. A release within 0.2
            // seconds clears isHeldDown, so the timer then does nothing.
            if (isDraggable)
            {
                CalculateSkillPositionFingerOffset();
                StartCoroutine(WaitAndOffset(TIME_TO_WAIT_BEFORE_OFFSET));
                this.isHeldDown = true;
            }
        }
        else
        {
            // Both a drag and a hold-selection end in a drop. A release before the hold timer with
            // no drag is a tap. A non-draggable view that was dragged raises neither a drop nor a
            // tap, because isSelected is never set for it.
            if (isDraggable && isDragging)
            {
                HandleDrop();
            }
            else if (isSelected)
            {
                HandleDrop();
            }
            else if (!isDragging)
            {
                OnSkillTaped(Skill);
            }

            // These flags are reset on every release, so the next press starts fresh.
            this.isHeldDown = false;
            this.isSelected = false;
            this.isDragging = false;
        }
    }

    private void HandleDrag()
    {
        // On the first drag callback of a gesture, the icon is lifted and Selected is raised,
        // unless the hold timer already did both.
        if (!isDragging)
        {
            isDragging = true;
            if (isDraggable && !isMovedForward)
            {
                MoveWidgetForward();
            }

            if (!isSelected)
            {
                OnSkillSelected(Skill);
            }
        }
        
        if (isDraggable && isDragging)
        {
            FollowFinger();
            SendDragEvents();
        }
    }

    private void HandleDrop()
    {
        // The drop point is the icon's centre on screen rather than the finger, because
        // FollowFinger keeps the icon offset from the finger.
        var skillScreenPosition = Camera.WorldToScreenPoint(myTransform.position);

        if (!ScreenRectangle.Contains(skillScreenPosition))
        {
            Logger.Log(string.Format("Skill dropped outside the screen."), LoggerTags.SKILLS);
            DropToEmptiness();
            return;
        }

        GameObject dropTarget;
        if (!TryGetDropTarget(skillScreenPosition, out dropTarget))
        {
            Logger.Log("Skill dropped on NOTHING", LoggerTags.SKILLS);
            DropToEmptiness();
            return;
        }

        // Order matters, because the first handler that recognises the target wins: a skill icon
        // beats a slot, and background areas come last. For example, a locked ArsenalSkillSlotView
        // is still handled, but as a grid drop.
        bool dropHandled = TryDropToSkill(dropTarget) ||
                           TryDropToSlot(dropTarget) || 
                           TryDropToArsenalSlot(dropTarget) ||
                           TryDropToActiveSlot(dropTarget) ||
                           TryDropToGrid(dropTarget);

        if (!dropHandled)
        {
            Logger.Log(string.Format("Skill dropped on unknown collider {0}", dropTarget.name), LoggerTags.SKILLS);
            DropToEmptiness();
        }
    }

    private bool TryDropToSkill(GameObject dropTarget)
    {
        var skillView = dropTarget.GetComponent<SkillView>();
        // Only a draggable skill icon counts as a target; otherwise the next handler is tried.
        bool dropped = skillView && skillView.IsDraggable;

        if (dropped)
        {
            DropToSkill(skillView.Skill.SlotIndex);
        }

        return dropped;
    }

    private bool TryDropToSlot(GameObject dropTarget)
    {
        var slotView = dropTarget.GetComponent<SkillSlotView>();

        if (slotView)
        {
            DropToSlot("SkillSlotView", slotView.SlotIndex);
        }

        return slotView;
    }

    private bool TryDropToArsenalSlot(GameObject dropTarget)
    {
        var arsenalSlotView = dropTarget.GetComponent<ArsenalSkillSlotView>();

        if (arsenalSlotView)
        {
            if (!arsenalSlotView.IsLocked)
            {
                DropToSlot("ArsenalSkillSlotView", arsenalSlotView.SlotIndex);
            }
            else
            {
                DropToGrid();
            }
        }

        return arsenalSlotView;
    }

    private bool TryDropToActiveSlot(GameObject dropTarget)
    {
        var slotView = dropTarget.GetComponent<ActiveSkillSlotView>();

        if (slotView)
        {
            DropToSlot("ActiveSkillSlotView", slotView.SlotIndex);
        }

        return slotView;
    }

    private bool TryDropToGrid(GameObject dropTarget)
    {
        // Landing on any of these background components sends the icon back to the grid.
        bool dropped =
            dropTarget.GetComponent<SkillsGridView>() ||
            dropTarget.GetComponent<AnimatedTabbedView>() ||
            dropTarget.GetComponent<ArsenalGridView>() ||
            dropTarget.GetComponent<SkillBuyView>() ||
            dropTarget.GetComponent<UIDragScrollView>();

        if (dropped)
        {
            DropToGrid();
        }

        return dropped;
    }

    private void SendDragEvents()
    {
        RaycastHit info;
        // On a miss, info keeps its default value with a null collider, so the previously hovered
        // collider gets its exit message.
        Physics.Raycast(UICamera.currentRay, out info);

        // Messages go out only when the hovered collider changes: OnSkillOver(false) to the old
        // one, then OnSkillOver(true) to the new one.
        if (info.collider == currentCollider)
        {
            return;
        }

        if (currentCollider != null)
        {
            currentCollider.gameObject.SendMessage("OnSkillOver", false, SendMessageOptions.DontRequireReceiver);
        }

        if (info.collider != null)
        {
            info.collider.gameObject.SendMessage("OnSkillOver", true, SendMessageOptions.DontRequireReceiver);
        }

        currentCollider = info.collider;
    }

    private void UpdateLabel(bool showNotCompleteLevelIndicator)
    {
        // Shows the normalized level, with a trailing asterisk when the indicator is requested and
        // the skill carries overweight at this level. For example, level 3 with nonzero overweight
        // reads "3*", and with zero overweight reads "3".
        int level = Skill.NormalizedLevel;
        bool isComplete = Skill.GetOverweightAtCurrentLevel() == 0;
        string notComplete = showNotCompleteLevelIndicator && !isComplete ? "*" : string.Empty;
        levelLabel.text = level.ToString(CultureInfo.InvariantCulture) + notComplete;

        SetLevelBackground(level);
    }

    /// <summary>
    /// Runs after the hold delay; if the finger is still down, the press becomes a selection. If a
    /// drag has already started, HandleDrag has raised Selected and lifted the icon, so only the
    /// nudge is applied.
    /// </summary>
    private IEnumerator WaitAndOffset(float time)
    {
        yield return new WaitForSeconds(time);

        if (isHeldDown)
        {
            this.isSelected = true;
            if (!isDragging)
            {
                OnSkillSelected(Skill);
                MoveWidgetForward();
            }

            myTransform.position += holdDownTouchPositionOffset;
        }
    }

    private void CalculateSkillPositionFingerOffset()
    {
        Vector3 mousePosition = Input.mousePosition;
        Vector3 mouseWorldPosition = Camera.ScreenToWorldPoint(mousePosition);
        skillPositionFingerOffset = myTransform.position - mouseWorldPosition + holdDownTouchPositionOffset;
    }

    private void FollowFinger()
    {
        Vector3 mousePosition = Input.mousePosition;
        Vector3 mouseWorldPosition = Camera.ScreenToWorldPoint(mousePosition);
        myTransform.position = mouseWorldPosition + skillPositionFingerOffset;
    }

    /// <summary>
    /// The label turns orange when the level equals the configured MaxLevel for the skill's name,
    /// and uses the normal dark colour otherwise.
    /// </summary>
    private void SetLevelBackground(int level)
    {
        var skillConfig = configProvider.GetSkillConfig(Skill.Name);
        var maxLevel = skillConfig.MaxLevel;
        levelLabel.color = level == maxLevel ? maxLevelColor : normalLevelColor;
    }

    private void DropToSlot(string slotType, int destinationSlotIndex)
    {
        Logger.Log(string.Format("Skill dropped to {2}. From slot {0} to slot {1}",
            Skill.SlotIndex, destinationSlotIndex, slotType), LoggerTags.SKILLS);
        // Slot and skill drops carry the destination slot index; grid and emptiness drops always
        // pass 0.
        var args = new SkillDroppedEventArgs(this, SkillViewDropTarget.Slot, destinationSlotIndex);
        OnDropped(args);
    }

    private void DropToSkill(int destinationSlotIndex)
    {
        Logger.Log(string.Format("Skill dropped to SkillView. From slot {0} to slot {1}",
            Skill.SlotIndex, destinationSlotIndex), LoggerTags.SKILLS);
        var args = new SkillDroppedEventArgs(this, SkillViewDropTarget.Skill, destinationSlotIndex);
        OnDropped(args);
    }

    private void DropToEmptiness()
    {
        var args = new SkillDroppedEventArgs(this, SkillViewDropTarget.Emptiness, 0);
        OnDropped(args);
    }

    private void DropToGrid()
    {
        Logger.Log("Skill dropped to grid. Skill slot index - " + Skill.SlotIndex, LoggerTags.SKILLS);
        var args = new SkillDroppedEventArgs(this, SkillViewDropTarget.SkillsGrid, 0);
        OnDropped(args);
    }

    private void OnDropped(SkillDroppedEventArgs e)
    {
        // The handler is copied to a local first, so an unsubscribe between the null check and the
        // call cannot lead to a null invocation.
        Action<SkillDroppedEventArgs> handler = Dropped;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnSkillSelected(Skill skill)
    {
        Action<Skill> handler = Selected;
        if (handler != null)
        {
            handler(skill);
        }
    }

    private void OnSkillTaped(Skill skill)
    {
        Action<Skill> handler = Tapped;
        if (handler != null)
        {
            handler(skill);
        }
    }
}
