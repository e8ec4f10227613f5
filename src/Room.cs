using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

/// <summary>
/// A room of the military base with its improvements. Upgrading an improvement is a server
/// request; when it succeeds the player is updated and Upgraded is raised.
/// </summary>
public class Room
{
    private readonly Dictionary<RoomImprovementName, RoomImprovement> improvements = new Dictionary<RoomImprovementName, RoomImprovement>();

    private readonly IMilitaryBaseComponent militaryBaseComponent;

    public Room(RoomName name, Player player, GameConfigProvider cfg, IMilitaryBaseComponent militaryBaseComponent)
    {
        this.Name = name;
        this.Player = player;
        this.Configuration = cfg;
        this.militaryBaseComponent = militaryBaseComponent;

        foreach (var improvementConfig in cfg.GetRoomImprovementConfigs(name))
        {
            this.improvements.Add(improvementConfig.Name, new RoomImprovement(improvementConfig.Name, cfg));
        }
    }

    /// <summary>
    /// Occurs when an improvement of the room is upgraded.
    /// </summary>
    public event Action<RoomUpgradedEventArgs> Upgraded;

    /// <summary>
    /// Gets the room name.
    /// </summary>
    public RoomName Name { get; private set; }

    /// <summary>
    /// Gets the improvements of the room.
    /// </summary>
    public IEnumerable<RoomImprovement> Improvements
    {
        get { return this.improvements.Values; }
    }

    /// <summary>
    /// Gets a value indicating whether any improvement of the room is above its initial level.
    /// </summary>
    public bool IsUpgraded
    {
        get { return this.improvements.Values.Any(improvement => improvement.IsUpgraded); }
    }

    /// <summary>
    /// Gets how many soldiers the room holds: the value of its capacity improvement, 0 without
    /// one.
    /// </summary>
    public virtual int Capacity
    {
        get
        {
            var capacity = this.GetImprovement(RoomImprovementName.Capacity);
            return capacity != null ? (int)capacity.GetParameterValue(0, capacity.Level) : 0;
        }
    }

    protected Player Player { get; private set; }

    protected GameConfigProvider Configuration { get; private set; }

    /// <summary>
    /// Gets an improvement of the room, or null when the room has no such improvement.
    /// </summary>
    public RoomImprovement GetImprovement(RoomImprovementName improvementName)
    {
        RoomImprovement improvement;
        this.improvements.TryGetValue(improvementName, out improvement);
        return improvement;
    }

    /// <summary>
    /// Asks the server to upgrade an improvement of the room to its next level.
    /// </summary>
    public void UpgradeImprovement(RoomImprovementName improvementName)
    {
        var improvement = this.GetImprovement(improvementName);
        if (improvement == null)
        {
            throw new ArgumentException(string.Format("Room {0} has no improvement {1}.", this.Name, improvementName));
        }

        // The price is taken before the upgrade, for the analytics of the purchase.
        var cost = improvement.UpgradeCost;
        var level = improvement.Level + 1;
        var operation = this.militaryBaseComponent.UpgradeRoomImprovement(improvementName);
        operation.Succeeded += e =>
        {
            AnalyticLogger.LogUpgradePurchase(improvementName, level, this.Name, cost.Virtual, cost.Real);
            this.Player.Update(e.PlayerData);
            this.OnUpgraded(new RoomUpgradedEventArgs(this.Name, improvementName));
        };
        operation.Send();
    }

    /// <summary>
    /// Sets the improvement levels the server reports.
    /// </summary>
    public void Update(RoomData roomData)
    {
        foreach (var improvementData in roomData.Improvements)
        {
            var improvement = this.GetImprovement(improvementData.Name);
            if (improvement != null)
            {
                improvement.SetLevel(improvementData.Level);
            }
        }
    }

    private void OnUpgraded(RoomUpgradedEventArgs e)
    {
        var handler = this.Upgraded;
        if (handler != null)
        {
            handler(e);
        }
    }
}
