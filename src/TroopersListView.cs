/*
 * Builds a fixed grid of 18 slots (6 * 3) filled in index order: first soldier slots, then free
 * slots up to warehouse capacity, then locked slots. Each kind comes from its own object pool, and
 * each slot's events are re-raised as this view's events. Awake creates the pools and looks up the
 * warehouse, so it must run before Setup. Setup only appends to itemViews and adds subscriptions,
 * so calling it twice without Clear doubles both. Clear unsubscribes every slot, returns it to its
 * pool and empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Dranera.PocketTroopers.Common;

using UnityEngine;
using Dranera.PocketTroopers;

public sealed class TroopersListView : MonoBehaviour
{
    [SerializeField] private UIEventButton attackButton;
    [SerializeField] private UIEventButton backButton;
    [SerializeField] private UIGrid contentGrid;
    [SerializeField] private TroopersListLockedSlotView lockedSlotPrefab;
    [SerializeField] private TroopersListFreeSlotView freeSlotPrefab;
    [SerializeField] private TroopersListSoldierSlotView soldierSlotPrefab;
    [SerializeField] private Transform poolRoot;
    [SerializeField] private UIScrollView scrollView;
    [SerializeField] private TimerView bossAvailableTimer;

    private ObjectPool<TroopersListLockedSlotView> lockedSlotPool;
    private ObjectPool<TroopersListFreeSlotView> freeSlotPool;
    private ObjectPool<TroopersListSoldierSlotView> soldierSlotPool;
    private Warehouse warehouse;
    /// <summary>
    /// Every slot placed by Setup, in index order; the three typed properties below filter it by
    /// runtime type.
    /// </summary>
    private List<TroopersListSlotView> itemViews = new List<TroopersListSlotView>();

    public event Action<TroopersListSoldierClickedEventArgs> SoldierActionClicked;

    public event Action<Soldier> SoldierSelected;

    public event Action FreeSlotSelected;

    public event Action LockedSlotSelected;

    public event Action BackButtonTap;

    public event Action AttackButtonTap;

    /// <summary>
    /// Passed to each soldier slot's Setup: SelectForTraining turns on the training button and
    /// suppresses plain slot selection.
    /// </summary>
    public TroopersListPreviewMode PreviewMode { get; set; }

    /// <summary>
    /// Builds a new list on each read, so callers get a snapshot unaffected by later changes to
    /// itemViews.
    /// </summary>
    public IEnumerable<TroopersListLockedSlotView> LockedSlots
    {
        get
        {
            var slots = new List<TroopersListLockedSlotView>();

            foreach (var d in itemViews)
            {
                var slot = d as TroopersListLockedSlotView;

                if (slot != null)
                {
                    slots.Add(slot);
                }
            }

            return slots;
        }
    }

    public IEnumerable<TroopersListFreeSlotView> FreeSlots
    {
        get
        {
            var slots = new List<TroopersListFreeSlotView>();

            foreach (var d in itemViews)
            {
                var slot = d as TroopersListFreeSlotView;

                if (slot != null)
                {
                    slots.Add(slot);
                }
            }

            return slots;
        }
    }

    public IEnumerable<TroopersListSoldierSlotView> SoldierSlots
    {
        get
        {
            var slots = new List<TroopersListSoldierSlotView>();

            foreach (var d in itemViews)
            {
                var slot = d as TroopersListSoldierSlotView;

                if (slot != null)
                {
                    slots.Add(slot);
                }
            }

            return slots;
        }
    }

    private void Awake()
    {
        // All three pools park their inactive objects under poolRoot.
        lockedSlotPool = new ObjectPool<TroopersListLockedSlotView>(lockedSlotPrefab, poolRoot);
        freeSlotPool = new ObjectPool<TroopersListFreeSlotView>(freeSlotPrefab, poolRoot);
        soldierSlotPool = new ObjectPool<TroopersListSoldierSlotView>(soldierSlotPrefab, poolRoot);
        backButton.Click += OnBackButtonTap;
        attackButton.Click += OnAttackButtonTap;
        // The cast requires the room returned for RoomName.Warehouse to be a Warehouse, otherwise
        // Awake throws InvalidCastException.
        warehouse = (Warehouse)GameContext.Game.Player.MilitaryBase.GetRoom(RoomName.Warehouse);
    }

    private void Start()
    {
        scrollView.UpdatePosition();
    }

    public void Setup(Soldier[] soldiers)
    {
        // Example: with 4 soldiers and capacity 10, indices 0–3 become soldier slots, 4–9 free
        // slots and 10–17 locked slots. Soldiers past index 17 are not shown. Soldiers take
        // precedence over capacity because the soldier check comes first.
        var slotsCount = warehouse.Capacity;
        // The locked slots show the level one above the current capacity improvement, and every
        // locked slot gets this same value.
        var levelWarehouseImprovedUnlock = warehouse.GetImprovement(RoomImprovementName.Capacity).Level + 1;

        for (var i = 0; i < 6 * 3; i++)
        {
            if (i < soldiers.Length)
            {
                var soldierSlot = soldierSlotPool.GetObject(contentGrid.transform);
                soldierSlot.Setup(soldiers[i], PreviewMode == TroopersListPreviewMode.SelectForTraining);
                soldierSlot.Selected += Item_SoldierSlotSelected;
                soldierSlot.SoldierActionClicked += Item_SoldierActionClicked;

                // Reparents, resets scale to one and zeroes local z while keeping x and y, before
                // the grid repositions the slot.
                soldierSlot.transform.parent = contentGrid.transform;
                soldierSlot.transform.localScale = Vector3.one;
                soldierSlot.transform.localPosition = new Vector3(soldierSlot.transform.localPosition.x, soldierSlot.transform.localPosition.y, 0f);
                itemViews.Add(soldierSlot);

                // Names carry the two-digit slot index and the slot kind, e.g. "07 Free".
                soldierSlot.name = string.Format("{0:00} Soldier", i);
            }
            else if (i < slotsCount)
            {
                var freeSoldierSlot = freeSlotPool.GetObject(contentGrid.transform);
                freeSoldierSlot.Selected += Item_FreeSlotSelected;

                freeSoldierSlot.transform.parent = contentGrid.transform;
                freeSoldierSlot.transform.localScale = Vector3.one;
                freeSoldierSlot.transform.localPosition = new Vector3(freeSoldierSlot.transform.localPosition.x, freeSoldierSlot.transform.localPosition.y, 0f);
                itemViews.Add(freeSoldierSlot);

                freeSoldierSlot.name = string.Format("{0:00} Free", i);
            }
            else
            {
                var lockedSoldierSlot = lockedSlotPool.GetObject(contentGrid.transform);
                lockedSoldierSlot.HQLevelRequired = levelWarehouseImprovedUnlock;
                lockedSoldierSlot.Selected += Item_LockedSlotSelected;

                lockedSoldierSlot.transform.parent = contentGrid.transform;
                lockedSoldierSlot.transform.localScale = Vector3.one;
                lockedSoldierSlot.transform.localPosition = new Vector3(lockedSoldierSlot.transform.localPosition.x, lockedSoldierSlot.transform.localPosition.y, 0f);
                itemViews.Add(lockedSoldierSlot);
                lockedSoldierSlot.name = string.Format("{0:00} Locked", i);
            }
        }

        // The grid is laid out immediately, and the scroll view is reset one frame later by
        // RepositionList.
        contentGrid.repositionNow = true;
        contentGrid.Reposition();
        StartCoroutine(RepositionList());

        SetBossTimer();
    }

    /// <summary>
    /// Re-runs Setup with the current PreviewMode on each slot showing a soldier with the same Id;
    /// other slots are untouched.
    /// </summary>
    public void UpdateSoldierInfo(Soldier soldier)
    {
        var soldierSlots = SoldierSlots;

        foreach (var soldierSlot in soldierSlots)
        {
            if (soldierSlot.SoldierId == soldier.Id)
            {
                soldierSlot.Setup(soldier, PreviewMode == TroopersListPreviewMode.SelectForTraining);
            }
        }
    }

    /// <summary>
    /// Unsubscribes before pooling so a reused slot stops forwarding to this view. itemViews is
    /// cleared last, after the typed snapshots have been taken from it.
    /// </summary>
    public void Clear()
    {
        var soldierSlots = SoldierSlots;

        foreach (var s in soldierSlots)
        {
            s.Selected -= Item_SoldierSlotSelected;
            s.SoldierActionClicked -= Item_SoldierActionClicked;
            soldierSlotPool.PlaceToPool(s);
        }

        var freeSlots = FreeSlots;

        foreach (var s in freeSlots)
        {
            s.Selected -= Item_FreeSlotSelected;
            freeSlotPool.PlaceToPool(s);
        }

        var lockedSlots = LockedSlots;

        foreach (var s in lockedSlots)
        {
            s.Selected -= Item_LockedSlotSelected;
            lockedSlotPool.PlaceToPool(s);
        }

        itemViews.Clear();
    }

    private void SetBossTimer()
    {
        // Shows the player's boss timer in the short two-component time format.
        var timer = GameContext.Game.Player.Bosses.BossTimer;
        bossAvailableTimer.Show(timer, TimeSpanStringFormat.ShortCoupleTimeComponent);
    }

    private IEnumerator RepositionList()
    {
        // Yields one frame so the reset runs after the layout done in Setup.
        yield return null;
        scrollView.ResetPosition();
    }

    /// <summary>
    /// The Item_ handlers forward slot events to this view's events. Each On method copies the
    /// delegate into a local before the null check, so an unsubscribe between the check and the
    /// call can't leave it null.
    /// </summary>
    private void Item_SoldierActionClicked(TroopersListSoldierClickedEventArgs e)
    {
        OnSoldierActionClicked(e);
    }

    private void Item_SoldierSlotSelected(Soldier soldier)
    {
        OnSoldierSelected(soldier);
    }

    private void Item_FreeSlotSelected()
    {
        OnFreeSlotSelected();
    }

    private void Item_LockedSlotSelected()
    {
        OnLockedSlotSelected();
    }

    private void OnSoldierActionClicked(TroopersListSoldierClickedEventArgs e)
    {
        var handler = SoldierActionClicked;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnSoldierSelected(Soldier soldier)
    {
        var handler = SoldierSelected;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    private void OnFreeSlotSelected()
    {
        var handler = FreeSlotSelected;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnLockedSlotSelected()
    {
        var handler = LockedSlotSelected;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnAttackButtonTap()
    {
        var handler = AttackButtonTap;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnBackButtonTap()
    {
        var handler = BackButtonTap;
        if (handler != null)
        {
            handler();
        }
    }
}
