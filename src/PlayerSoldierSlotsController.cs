using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Places the soldiers of the player's army in the slots of the rooms they stay in (see
/// <see cref="SoldierRoomExtensions.GetRoom"/>), each room's soldiers in the order of their squad
/// places.
/// </summary>
public sealed class PlayerSoldierSlotsController : Singleton<PlayerSoldierSlotsController>
{
    /// <summary>
    /// The slots of one room, set in the inspector.
    /// </summary>
    [Serializable]
    private sealed class RoomSlots
    {
        [Tooltip("The room.")]
        public RoomName room = RoomName.CommandCenter;

        [Tooltip("The slots of the room, in the order they are filled.")]
        public SoldierSlot[] slots = new SoldierSlot[0];
    }

    [SerializeField]
    [Tooltip("The slots of the rooms.")]
    private RoomSlots[] rooms = new RoomSlots[0];

    [SerializeField]
    [Tooltip("Name of the layer the soldiers' models are drawn on.")]
    private string soldiersLayer = "RealtimeLight";

    private Army army;

    private void Start()
    {
        this.army = GameContext.Game.Player.Army;
        this.army.Updated += this.Army_Changed;
        this.army.SoldierRecruited += this.Army_SoldierRecruited;
        this.army.SoldierDeleted += this.Army_Changed;
        this.army.SoldierStatusChanged += this.Army_SoldierStatusChanged;
        this.UpdateSlots();
    }

    protected override void OnDestroy()
    {
        if (this.army != null)
        {
            this.army.Updated -= this.Army_Changed;
            this.army.SoldierRecruited -= this.Army_SoldierRecruited;
            this.army.SoldierDeleted -= this.Army_Changed;
            this.army.SoldierStatusChanged -= this.Army_SoldierStatusChanged;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Puts the soldiers of the army into the rooms' slots again; soldiers beyond a room's slots
    /// are not shown.
    /// </summary>
    public void UpdateSlots()
    {
        Army playerArmy = this.army ?? GameContext.Game.Player.Army;
        var soldiersByRoom = new Dictionary<RoomName, List<Soldier>>();

        foreach (Soldier soldier in playerArmy.Soldiers)
        {
            RoomName room = soldier.GetRoom();
            List<Soldier> roomSoldiers;
            if (!soldiersByRoom.TryGetValue(room, out roomSoldiers))
            {
                roomSoldiers = new List<Soldier>();
                soldiersByRoom[room] = roomSoldiers;
            }

            roomSoldiers.Add(soldier);
        }

        foreach (List<Soldier> roomSoldiers in soldiersByRoom.Values)
        {
            roomSoldiers.Sort(CompareSquadPlaces);
        }

        foreach (RoomSlots roomSlots in this.rooms)
        {
            List<Soldier> roomSoldiers;
            soldiersByRoom.TryGetValue(roomSlots.room, out roomSoldiers);

            for (int i = 0; i < roomSlots.slots.Length; i++)
            {
                SoldierSlot slot = roomSlots.slots[i];
                Soldier soldier = roomSoldiers != null && i < roomSoldiers.Count ? roomSoldiers[i] : null;
                if (slot.Soldier != soldier)
                {
                    slot.SetSoldier(soldier, this.soldiersLayer);
                }
            }
        }
    }

    /// <summary>
    /// Gets the slots of the room that match the condition.
    /// </summary>
    /// <param name="room">The room.</param>
    /// <param name="match">The condition, for example that the slot is not empty.</param>
    public List<SoldierSlot> GetSlotsInRoom(RoomName room, Predicate<SoldierSlot> match)
    {
        var result = new List<SoldierSlot>();
        foreach (RoomSlots roomSlots in this.rooms)
        {
            if (roomSlots.room != room)
            {
                continue;
            }

            foreach (SoldierSlot slot in roomSlots.slots)
            {
                if (match == null || match(slot))
                {
                    result.Add(slot);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Finds the slot that holds the soldier, with its room.
    /// </summary>
    /// <param name="soldier">The soldier.</param>
    /// <param name="room">The room of the slot.</param>
    /// <returns>The slot, or null when the soldier is in none.</returns>
    public SoldierSlot FindSlot(ISoldier soldier, out RoomName room)
    {
        foreach (RoomSlots roomSlots in this.rooms)
        {
            foreach (SoldierSlot slot in roomSlots.slots)
            {
                if (!slot.IsEmpty && slot.Soldier.Id == soldier.Id)
                {
                    room = roomSlots.room;
                    return slot;
                }
            }
        }

        room = RoomName.CommandCenter;
        return null;
    }

    private static int CompareSquadPlaces(Soldier soldier1, Soldier soldier2)
    {
        // Soldiers out of the squad (a negative place) come after the fighters.
        int place1 = soldier1.FightingSquadIndex < 0 ? int.MaxValue : soldier1.FightingSquadIndex;
        int place2 = soldier2.FightingSquadIndex < 0 ? int.MaxValue : soldier2.FightingSquadIndex;
        int result = place1.CompareTo(place2);
        return result != 0 ? result : soldier1.Id.CompareTo(soldier2.Id);
    }

    private void Army_Changed()
    {
        this.UpdateSlots();
    }

    private void Army_SoldierRecruited(Soldier soldier)
    {
        this.UpdateSlots();
    }

    private void Army_SoldierStatusChanged(SoldierStateChangedEventArgs e)
    {
        this.UpdateSlots();
    }
}
