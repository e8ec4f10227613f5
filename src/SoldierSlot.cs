using System;
using UnityEngine;

/// <summary>
/// Place of one soldier of the player's army in the base: it holds the soldier's animated model at
/// its pivot, shows the soldier's rank, and tells when it is tapped.
/// </summary>
public sealed class SoldierSlot : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Object that takes the taps on the slot.")]
    private TapInteractiveObject interactiveObject;

    [SerializeField]
    [Tooltip("Pivot the soldier's model stands at; this object when empty.")]
    private Transform soldierPivot;

    [SerializeField]
    [Tooltip("Pivot of the camera looking at the soldier.")]
    private Transform cameraPivot;

    private AnimatedSoldier animatedSoldier;
    private SoldierSlotRankBillboard rankBillboard;

    /// <summary>
    /// Raised when the player taps the slot.
    /// </summary>
    public event Action<SoldierSlotSelectedEventArgs> Selected;

    /// <summary>
    /// Raised when a soldier is put into the slot.
    /// </summary>
    public event Action SoldierPlaced;

    /// <summary>
    /// Raised when the soldier leaves the slot.
    /// </summary>
    public event Action SoldierRemoved;

    /// <summary>
    /// Gets the soldier in the slot, or null.
    /// </summary>
    public ISoldier Soldier { get; private set; }

    /// <summary>
    /// Gets the animated model of the soldier in the slot, or null.
    /// </summary>
    public AnimatedSoldier AnimatedSoldier
    {
        get { return this.animatedSoldier; }
    }

    /// <summary>
    /// Gets a value indicating whether the slot holds no soldier.
    /// </summary>
    public bool IsEmpty
    {
        get { return this.Soldier == null; }
    }

    /// <summary>
    /// Gets the pivot the soldier's model stands at.
    /// </summary>
    public Transform SoldierPivot
    {
        get { return this.soldierPivot != null ? this.soldierPivot : this.transform; }
    }

    /// <summary>
    /// Gets the pivot of the camera looking at the soldier.
    /// </summary>
    public Transform CameraPivot
    {
        get { return this.cameraPivot; }
    }

    private void Awake()
    {
        this.rankBillboard = GetComponentInChildren<SoldierSlotRankBillboard>();
        this.UpdateRank();
    }

    private void OnEnable()
    {
        if (this.interactiveObject != null)
        {
            this.interactiveObject.Tap += this.InteractiveObject_Tap;
        }
    }

    private void OnDisable()
    {
        if (this.interactiveObject != null)
        {
            this.interactiveObject.Tap -= this.InteractiveObject_Tap;
        }
    }

    /// <summary>
    /// Puts the soldier into the slot: a model of the soldier is made on the layer and stands at
    /// the slot's pivot. A soldier that was in the slot leaves it first; null only empties it.
    /// </summary>
    /// <param name="soldier">The soldier.</param>
    /// <param name="layer">The name of the layer the model is drawn on.</param>
    public void SetSoldier(ISoldier soldier, string layer)
    {
        this.RemoveSoldier();
        if (soldier == null)
        {
            return;
        }

        var status = soldier as ISoldierStatusContainer;
        AvatarState avatarState = status != null ? status.State.ToAvatarState() : AvatarState.Normal;
        AnimatedSoldier model = SoldierAssembler.CreateAnimatedSoldier(
            (ISoldierIdentityContainer)soldier,
            (ISoldierSkillsContainer)soldier,
            LayerMask.NameToLayer(layer),
            avatarState);

        model.transform.parent = this.SoldierPivot;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;

        this.Place(soldier, model);
    }

    /// <summary>
    /// Puts the soldier with its existing model into the slot, for example when two soldiers swap
    /// their slots; the model keeps its place in the world.
    /// </summary>
    /// <param name="soldier">The soldier.</param>
    /// <param name="soldierObject">The soldier's model.</param>
    public void AssignSoldier(ISoldier soldier, GameObject soldierObject)
    {
        AnimatedSoldier model = soldierObject != null ? soldierObject.GetComponent<AnimatedSoldier>() : null;
        if (model != null)
        {
            model.transform.SetParent(this.SoldierPivot);
        }

        this.Place(soldier, model);
    }

    /// <summary>
    /// Takes the soldier out of the slot and destroys its model.
    /// </summary>
    public void RemoveSoldier()
    {
        bool wasEmpty = this.IsEmpty;

        // A model that was handed to another slot is not destroyed here.
        if (this.animatedSoldier != null && this.animatedSoldier.transform.parent == this.SoldierPivot)
        {
            Destroy(this.animatedSoldier.gameObject);
        }

        this.animatedSoldier = null;
        this.Soldier = null;
        this.UpdateRank();

        if (!wasEmpty)
        {
            Raise(this.SoldierRemoved);
        }
    }

    /// <summary>
    /// Fires the animator trigger on the soldier's model; an empty slot does nothing.
    /// </summary>
    /// <param name="animationHash">The hash of the trigger's name.</param>
    public void PlaySoldierAnimation(int animationHash)
    {
        if (this.animatedSoldier == null)
        {
            return;
        }

        Animator animator = this.animatedSoldier.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetTrigger(animationHash);
        }
    }

    private void Place(ISoldier soldier, AnimatedSoldier model)
    {
        this.Soldier = soldier;
        this.animatedSoldier = model;
        this.UpdateRank();

        if (soldier != null)
        {
            Raise(this.SoldierPlaced);
        }
    }

    private void UpdateRank()
    {
        if (this.rankBillboard == null)
        {
            return;
        }

        if (this.Soldier != null)
        {
            this.rankBillboard.Show(this.Soldier.Level);
        }
        else
        {
            this.rankBillboard.Hide();
        }
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        Action<SoldierSlotSelectedEventArgs> handler = this.Selected;
        if (handler != null)
        {
            handler(new SoldierSlotSelectedEventArgs(this));
        }
    }
}
