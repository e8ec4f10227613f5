using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// One side of a battle as the client shows it: its soldiers with their health, the soldier its
/// air strike targets, and the friends' soldiers that came to help.
/// </summary>
public sealed class BattleSquad : IBattleSquad
{
    private readonly List<BattleSoldier> soldiers = new List<BattleSoldier>();

    /// <summary>
    /// Initializes a new instance of the <see cref="BattleSquad"/> class.
    /// </summary>
    /// <param name="squadInfo">The squad as the simulation describes it.</param>
    /// <param name="name">The shown name of the squad.</param>
    /// <param name="initializeFromHealthPoints">Whether the soldiers start with full health (the first wave).</param>
    public BattleSquad(SquadInfo squadInfo, string name, bool initializeFromHealthPoints)
    {
        AssertUtils.NotNull(squadInfo, "squadInfo");
        this.Name = name;
        this.Camp = squadInfo.Camp;
        this.AirStrikeTarget = squadInfo.AirStrikeTarget;
        foreach (var soldierInfo in squadInfo.Soldiers ?? new List<SoldierInfo>())
        {
            this.AddSoldier(new BattleSoldier(soldierInfo, initializeFromHealthPoints));
        }
    }

    public event Action<IBattleSquad> HealthChanged;

    public event Action<BattleSoldier> SoldierKilled;

    public string Name { get; private set; }

    public Camp Camp { get; private set; }

    /// <summary>
    /// Gets the soldier the squad's air strike targets, or null.
    /// </summary>
    public SoldierIdentity AirStrikeTarget { get; private set; }

    public BattleSoldier[] Soldiers
    {
        get { return this.soldiers.ToArray(); }
    }

    public List<BattleSoldier> AliveSoldiers
    {
        get { return this.soldiers.Where(soldier => soldier.IsAlive).ToList(); }
    }

    public int Health
    {
        get { return this.soldiers.Sum(soldier => soldier.Health); }
    }

    public int MaxHealth
    {
        get { return this.soldiers.Sum(soldier => soldier.MaxHealth); }
    }

    public bool IsDefeated
    {
        get { return !this.soldiers.Any(soldier => soldier.IsAlive); }
    }

    /// <summary>
    /// Adds a soldier to the squad, such as a friend's soldier that came to help.
    /// </summary>
    public void AddSoldier(BattleSoldier soldier)
    {
        AssertUtils.NotNull(soldier, "soldier");
        this.soldiers.Add(soldier);
        soldier.HealthChanged += this.Soldier_HealthChanged;
        soldier.Killed += this.Soldier_Killed;
        this.OnHealthChanged();
    }

    /// <summary>
    /// Takes the squad's state after a wave: the soldiers the simulation knows are updated, and
    /// new ones are added.
    /// </summary>
    public void Update(SquadInfo squadInfo, int waveIndex)
    {
        AssertUtils.NotNull(squadInfo, "squadInfo");
        this.AirStrikeTarget = squadInfo.AirStrikeTarget;
        var initializeFromHealthPoints = waveIndex == 0;
        foreach (var soldierInfo in squadInfo.Soldiers ?? new List<SoldierInfo>())
        {
            var soldier = this.soldiers.FirstOrDefault(item => Equals(item.Identity, soldierInfo.Identity));
            if (soldier != null)
            {
                soldier.Update(soldierInfo, initializeFromHealthPoints);
            }
            else
            {
                this.AddSoldier(new BattleSoldier(soldierInfo, initializeFromHealthPoints));
            }
        }

        this.OnHealthChanged();
    }

    private void Soldier_HealthChanged(int delta)
    {
        this.OnHealthChanged();
    }

    private void Soldier_Killed(BattleSoldier soldier)
    {
        var handler = this.SoldierKilled;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    private void OnHealthChanged()
    {
        var handler = this.HealthChanged;
        if (handler != null)
        {
            handler(this);
        }
    }
}
