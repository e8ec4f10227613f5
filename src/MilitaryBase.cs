using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// The player's military base: a room for each room the configuration describes, with the levels
/// of their improvements as the server reports them.
/// </summary>
public sealed class MilitaryBase
{
    private readonly Dictionary<RoomName, Room> rooms = new Dictionary<RoomName, Room>();

    public MilitaryBase(Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
    {
        AssertUtils.NotNull(player, "player");
        AssertUtils.NotNull(cfg, "cfg");
        AssertUtils.NotNull(militaryBaseComponent, "militaryBaseComponent");

        foreach (RoomName roomName in Enum.GetValues(typeof(RoomName)))
        {
            if (!IsConfigured(cfg, roomName) || this.rooms.ContainsKey(roomName))
            {
                continue;
            }

            var room = CreateRoom(roomName, player, cfg, militaryBaseComponent);
            room.Upgraded += this.Room_Upgraded;
            this.rooms.Add(roomName, room);
        }
    }

    /// <summary>
    /// Occurs when an improvement of any room is upgraded.
    /// </summary>
    public event Action<RoomUpgradedEventArgs> RoomUpgraded;

    /// <summary>
    /// Gets the rooms of the base.
    /// </summary>
    public IEnumerable<Room> Rooms
    {
        get { return this.rooms.Values; }
    }

    /// <summary>
    /// Gets a room; the headquarters, gym, warehouse and hospital are of their own types.
    /// </summary>
    public Room GetRoom(RoomName roomName)
    {
        Room room;
        if (!this.rooms.TryGetValue(roomName, out room))
        {
            throw new ArgumentException(string.Format("There is no room {0} in the military base.", roomName));
        }

        return room;
    }

    /// <summary>
    /// Gets an improvement of whichever room has it, or null.
    /// </summary>
    public RoomImprovement GetImprovement(RoomImprovementName improvementName)
    {
        return this.rooms.Values
            .Select(room => room.GetImprovement(improvementName))
            .FirstOrDefault(improvement => improvement != null);
    }

    /// <summary>
    /// Sets the improvement levels the server reports.
    /// </summary>
    public void Update(MilitaryBaseData militaryBaseData)
    {
        foreach (var roomData in militaryBaseData.Rooms)
        {
            Room room;
            if (this.rooms.TryGetValue(roomData.Id, out room))
            {
                room.Update(roomData);
            }
        }
    }

    private static bool IsConfigured(GameConfigProvider cfg, RoomName roomName)
    {
        try
        {
            return cfg.GetRoomImprovementConfigs(roomName) != null;
        }
        catch (ArgumentException)
        {
            // The configuration describes only the real rooms; other names have no room.
            return false;
        }
    }

    private static Room CreateRoom(RoomName roomName, Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
    {
        switch (roomName)
        {
            case RoomName.Headquarters:
                return new Headquarters(roomName, player, cfg, militaryBaseComponent);
            case RoomName.Gym:
                return new Gym(roomName, player, cfg, militaryBaseComponent);
            case RoomName.Warehouse:
                return new Warehouse(roomName, player, cfg, militaryBaseComponent);
            case RoomName.Hospital:
                return new Hospital(roomName, player, cfg, militaryBaseComponent);
            default:
                return new Room(roomName, player, cfg, militaryBaseComponent);
        }
    }

    private void Room_Upgraded(RoomUpgradedEventArgs e)
    {
        var handler = this.RoomUpgraded;
        if (handler != null)
        {
            handler(e);
        }
    }
}
