/*
 * Manages a growing list of soldier slots, kept in step with a list of their count billboards.
 * Index i in one list always matches index i in the other. Awake caches billboards for the slots
 * set in the inspector. SetSoldiers clears every slot and creates more slots when there are more
 * soldiers than slots. It then fills the first soldiers.Count slots. Slots are never destroyed, so
 * extra ones stay empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assert = UnityEngine.Assertions.Assert;

/// <summary>
/// The class represents a manager of SoldierSlot's. It creates SoldierSlot's, adds them to a
/// specified slotsParent and then fill their by some soldiers.
/// </summary>
public class SoldierSlotsCreator : MonoBehaviour
{
    [SerializeField]
    private Transform slotsParent;
    [SerializeField]
    private GameObject slotPrefab;
    [SerializeField]
    private List<SoldierSlot> slots;
    [SerializeField]
    private Camera interactionCamera;

    private List<SoldierSlotSoldierCountBillboard> countBillboards;

    private void Awake()
    {
        // countBillboards is filled in the same order as slots; GetAttachedCountBillboard and
        // ClearSlots depend on that.
        countBillboards = new List<SoldierSlotSoldierCountBillboard>(slots.Count);
        foreach (SoldierSlot slot in slots)
        {
            CacheCountBillboardForSlot(slot);
        }
    }

    /// <summary>
    /// Assigns specified soldiers to the slots.
    /// </summary>
    /// <param name="soldiers">Soldiers list.</param>
    /// <param name="layer">Soldier name of layer.</param>
    public void SetSoldiers(IList<ISoldier> soldiers, string layer)
    {
        ClearSlots();
        // Example: 7 soldiers and 5 slots → 2 new slots. With fewer soldiers the difference is
        // negative, and AddSlots creates nothing.
        AddSlots(soldiers.Count - slots.Count);
        // Slots at index soldiers.Count and above stay cleared, with their count billboards
        // hidden.
        for (int i = 0; i < soldiers.Count; i++)
        {
            SoldierSlot slot = slots[i];
            slot.SetSoldier(soldiers[i], layer);
        }
    }

    /// <summary>
    /// Gets non empty slots that have soldier inside.
    /// </summary>
    /// <returns>Slots with soldiers.</returns>
    public IList<SoldierSlot> GetFilledSlots()
    {
        // FindAll returns a new list, so callers can change it without affecting the slots.
        return slots.FindAll(slot => !slot.IsEmpty);
    }

    public SoldierSlotSoldierCountBillboard GetAttachedCountBillboard(SoldierSlot slot)
    {
        for (int i = 0; i < slots.Count; i++)
        {
            // Compares by reference, so only the exact slot instance held in the list matches.
            if (object.ReferenceEquals(slot, slots[i]))
            {
                return countBillboards[i];
            }
        }

        throw new ArgumentException("The specified slot is not registered in slots creator.");
    }

    private void AddSlots(int slotsCount)
    {
        while (slotsCount > 0)
        {
            int slotIndex = slots.Count;
            SoldierSlot slot = CreateSlot(slotIndex + slotsCount);

            CacheRankBillboardForSlot(slot);
            // The billboard is cached before the slot is added, and both happen in the same
            // iteration, which keeps the two lists the same length.
            CacheCountBillboardForSlot(slot);

            slots.Add(slot);

            slotsCount--;
        }
    }

    private SoldierSlot CreateSlot(int index)
    {
        GameObject newSlotGO = Instantiate(slotPrefab);

        TapInteractiveObject tapInteractiveObject = newSlotGO.GetComponent<TapInteractiveObject>();
        SoldierSlot newSlot = newSlotGO.GetComponent<SoldierSlot>();

        // A new slot needs the interaction camera to receive taps.
        tapInteractiveObject.SetInteractionCamera(interactionCamera);

        newSlot.transform.parent = slotsParent.transform;
        // Setting the parent first and then a zero local position places the slot at the parent's
        // origin.
        newSlot.transform.localPosition = Vector3.zero;
        newSlotGO.name = string.Format("{0}", index);

        return newSlot;
    }

    private void CacheRankBillboardForSlot(SoldierSlot slot)
    {
        SoldierSlotRankBillboard rankBillboard = slot.GetComponentInChildren<SoldierSlotRankBillboard>();
        rankBillboard.SetTarget(interactionCamera.transform);
    }

    private void CacheCountBillboardForSlot(SoldierSlot slot)
    {
        SoldierSlotSoldierCountBillboard countBillboard = slot.GetComponentInChildren<SoldierSlotSoldierCountBillboard>();
        countBillboard.SetTarget(interactionCamera.transform);

        countBillboards.Add(countBillboard);
    }

    private void ClearSlots()
    {
        for (int i = 0; i < slots.Count; i++)
        {
            slots[i].RemoveSoldier();
            // This uses the shared index to hide each slot's count billboard together with its
            // soldier.
            countBillboards[i].Hide();
        }
    }
}
