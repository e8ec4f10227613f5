using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using UnityEngine;

/// <summary>
/// Shows the rookies of the recruitment field in its slots, keeps one of them selected at a time,
/// and lets the camera run along the field when the rookies do not fit in its view.
/// </summary>
public sealed class SoldierRecruitmentController : Singleton<SoldierRecruitmentController>
{
    [SerializeField]
    [Tooltip("Slots of the rookies, in the order of the rookies.")]
    private SoldierCreationSlotView[] slots = new SoldierCreationSlotView[0];

    [SerializeField]
    [Tooltip("Camera controller of the recruitment field.")]
    private RecruitFieldCameraController cameraController;

    [SerializeField]
    [Tooltip("Number of rookies the camera sees without moving.")]
    private int slotsFittingView = 3;

    private RecruitmentField recruitmentField;

    /// <summary>
    /// Raised with the data of the rookie whose slot the player selected.
    /// </summary>
    public event Action<SoldierRecruitmentData> SlotSelected;

    /// <summary>
    /// Gets the slots that hold a rookie.
    /// </summary>
    public SoldierCreationSlotView[] OccupiedSlots
    {
        get
        {
            var occupied = new List<SoldierCreationSlotView>(this.slots.Length);
            foreach (SoldierCreationSlotView slot in this.slots)
            {
                if (slot.SoldierRecruitmentData != null)
                {
                    occupied.Add(slot);
                }
            }

            return occupied.ToArray();
        }
    }

    /// <summary>
    /// Gets a value indicating whether the camera may run along the field, which it does when the
    /// rookies do not fit in its view.
    /// </summary>
    public bool IsCameraControllerEnabled
    {
        get { return this.OccupiedSlots.Length > this.slotsFittingView; }
    }

    protected override void Awake()
    {
        base.Awake();
        foreach (SoldierCreationSlotView slot in this.slots)
        {
            slot.Selected += this.Slot_Selected;
        }
    }

    private void Start()
    {
        this.recruitmentField = GameContext.Game.Player.RecruitmentField;
        this.recruitmentField.NewRookiesArrived += this.RecruitmentField_Changed;
        this.recruitmentField.SoldierCreationSucceeded += this.RecruitmentField_SoldierCreationSucceeded;
        this.UpdateSlots();
    }

    protected override void OnDestroy()
    {
        if (this.recruitmentField != null)
        {
            this.recruitmentField.NewRookiesArrived -= this.RecruitmentField_Changed;
            this.recruitmentField.SoldierCreationSucceeded -= this.RecruitmentField_SoldierCreationSucceeded;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Puts the rookies of the field into the slots again; slots beyond the rookies are cleared.
    /// </summary>
    public void UpdateSlots()
    {
        List<SoldierRecruitmentData> rookies = this.recruitmentField.GetSoldiersCreationData();
        for (int i = 0; i < this.slots.Length; i++)
        {
            if (i < rookies.Count)
            {
                this.slots[i].SetSoldier(rookies[i]);
            }
            else
            {
                this.slots[i].Clear();
            }
        }
    }

    /// <summary>
    /// Sends every selected rookie back to its place.
    /// </summary>
    public void DeselectAll()
    {
        foreach (SoldierCreationSlotView slot in this.slots)
        {
            if (slot.SoldierRecruitmentData != null)
            {
                slot.Deselect();
            }
        }
    }

    /// <summary>
    /// Stops the camera where it is.
    /// </summary>
    public void StopCamera()
    {
        if (this.cameraController != null)
        {
            this.cameraController.StopMovement();
        }
    }

    private void Slot_Selected(SoldierCreationSlotView selectedSlot)
    {
        foreach (SoldierCreationSlotView slot in this.slots)
        {
            if (slot != selectedSlot && slot.SoldierRecruitmentData != null)
            {
                slot.Deselect();
            }
        }

        selectedSlot.Select();

        Action<SoldierRecruitmentData> handler = this.SlotSelected;
        if (handler != null)
        {
            handler(selectedSlot.SoldierRecruitmentData);
        }
    }

    private void RecruitmentField_Changed()
    {
        this.UpdateSlots();
    }

    private void RecruitmentField_SoldierCreationSucceeded(Soldier soldier)
    {
        this.UpdateSlots();
    }
}
