using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

/// <summary>
/// One side of a battle on the client: its soldiers (for the playback, not the simulation), the
/// enemy soldier its air strike targets, and the consumables it may use between waves.
/// </summary>
public sealed class BattleSquad : IBattleSquad, IBattleSquadConsumableActions
{
    private readonly List<BattleSoldier> soldiers = new List<BattleSoldier>();

    private SquadInfo squadInfo;

    /// <summary>
    /// Builds the squad from the server's squad info.
    /// </summary>
    /// <param name="squadInfo">The squad as the server sent it.</param>
    /// <param name="name">The shown name of the squad.</param>
    /// <param name="initializeFromHealthPoints">Whether the soldiers start with full health (the first wave), or keep the health the info gives.</param>
    public BattleSquad(SquadInfo squadInfo, string name, bool initializeFromHealthPoints)
    {
        Name = name;
        Camp = squadInfo.Camp;
        foreach (var soldierInfo in squadInfo.Soldiers)
        {
            AddSoldierWithoutNotification(new BattleSoldier(soldierInfo, initializeFromHealthPoints));
        }

        SetSquadInfo(squadInfo);
    }

    public event Action<IBattleSquad> HealthChanged;

    public event Action<BattleSoldier> SoldierKilled;

    public event Action ConsumableValueChanged;

    /// <summary>
    /// Raised when a soldier joins the squad, e.g. a friend's reinforcement.
    /// </summary>
    public event Action<BattleSoldier> SoldierAdded;

    public string Name { get; private set; }

    public Camp Camp { get; private set; }

    /// <summary>
    /// Gets every soldier of the squad, the dead ones too.
    /// </summary>
    public BattleSoldier[] Soldiers
    {
        get { return soldiers.ToArray(); }
    }

    public List<BattleSoldier> AliveSoldiers
    {
        get { return soldiers.Where(s => s.IsAlive).ToList(); }
    }

    public int Health
    {
        get { return soldiers.Sum(s => s.Health); }
    }

    public int MaxHealth
    {
        get { return soldiers.Sum(s => s.MaxHealth); }
    }

    public bool IsDefeated
    {
        get { return soldiers.All(s => !s.IsAlive); }
    }

    /// <summary>
    /// Gets or sets the enemy soldier the squad's air strike targets, or null.
    /// </summary>
    public SoldierIdentity AirStrikeTarget { get; set; }

    public BattlePreparationConsumableAction AirStrikeConsumableAction { get; private set; }

    public BattlePreparationConsumableAction HealingConsumableAction { get; private set; }

    public BattlePreparationConsumableAction ResurrectionConsumableAction { get; private set; }

    public BattlePreparationConsumableAction FriendHelpConsumableAction { get; private set; }

    /// <summary>
    /// Gets the soldier with the identity, or null.
    /// </summary>
    public BattleSoldier GetSoldier(SoldierIdentity identity)
    {
        return soldiers.FirstOrDefault(s => s.Identity == identity);
    }

    /// <summary>
    /// Adds the soldier to the squad.
    /// </summary>
    public void AddSoldier(BattleSoldier soldier)
    {
        AddSoldierWithoutNotification(soldier);
        OnHealthChanged();

        var handler = SoldierAdded;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    /// <summary>
    /// Brings the squad up to the server's state for the wave: soldiers known are updated with
    /// the health they kept, new ones join.
    /// </summary>
    public void Update(SquadInfo info, int waveIndex)
    {
        if (info == null)
        {
            return;
        }

        foreach (var soldierInfo in info.Soldiers)
        {
            BattleSoldier soldier = GetSoldier(soldierInfo.Identity);
            if (soldier != null)
            {
                soldier.Update(soldierInfo, waveIndex == 0);
            }
            else
            {
                AddSoldierWithoutNotification(new BattleSoldier(soldierInfo, waveIndex == 0));
            }
        }

        SetSquadInfo(info);
        OnHealthChanged();
    }

    /// <summary>
    /// Spends one use of the consumable; the server's count is the one that counts, the local one
    /// only keeps the view right until the next update.
    /// </summary>
    public void Consume(BattlePreparationMode mode)
    {
        BattleConsumableAction action = GetConsumable(mode);
        if (action != null && action.CurrentCount > 0)
        {
            action.CurrentCount--;
            OnConsumableValueChanged();
        }
    }

    /// <summary>
    /// Gives back one use of the consumable, as when an air strike is cancelled.
    /// </summary>
    public void Restore(BattlePreparationMode mode)
    {
        BattleConsumableAction action = GetConsumable(mode);
        if (action != null && action.CurrentCount < action.MaxCount)
        {
            action.CurrentCount++;
            OnConsumableValueChanged();
        }
    }

    /// <summary>
    /// Fills the consumable up to its maximum.
    /// </summary>
    public void Refill(BattlePreparationMode mode)
    {
        BattleConsumableAction action = GetConsumable(mode);
        if (action != null)
        {
            action.CurrentCount = action.MaxCount;
            OnConsumableValueChanged();
        }
    }

    private BattleConsumableAction GetConsumable(BattlePreparationMode mode)
    {
        switch (mode)
        {
            case BattlePreparationMode.AirStrike:
                return squadInfo.AirStrike;
            case BattlePreparationMode.Healing:
                return squadInfo.Healing;
            case BattlePreparationMode.Reanimation:
                return squadInfo.Resurrection;
            case BattlePreparationMode.FriendHelp:
                return squadInfo.FriendHelp;
            default:
                return null;
        }
    }

    private void SetSquadInfo(SquadInfo info)
    {
        squadInfo = info;
        AirStrikeTarget = info.AirStrikeTarget;

        AirStrikeConsumableAction = new AirStrikeConsumableAction(info.AirStrike, this, GetRefillPrice(info.AirStrike));
        HealingConsumableAction = new BattlePreparationConsumableAction(info.Healing, GetRefillPrice(info.Healing));
        ResurrectionConsumableAction = new BattlePreparationConsumableAction(info.Resurrection, GetRefillPrice(info.Resurrection));
        FriendHelpConsumableAction = new BattlePreparationConsumableAction(info.FriendHelp, GetRefillPrice(info.FriendHelp));
        OnConsumableValueChanged();
    }

    /// <summary>
    /// The refill costs what the server's squad info says.
    /// </summary>
    private static Price GetRefillPrice(BattleConsumableAction action)
    {
        return Price.FromMoney(action != null && action.RefillPrice != null ? action.RefillPrice : Money.Zero);
    }

    private void AddSoldierWithoutNotification(BattleSoldier soldier)
    {
        if (soldiers.Contains(soldier))
        {
            return;
        }

        soldiers.Add(soldier);
        soldier.HealthChanged += delta => OnHealthChanged();
        soldier.Killed += Soldier_Killed;
    }

    private void Soldier_Killed(BattleSoldier soldier)
    {
        var handler = SoldierKilled;
        if (handler != null)
        {
            handler(soldier);
        }
    }

    private void OnHealthChanged()
    {
        var handler = HealthChanged;
        if (handler != null)
        {
            handler(this);
        }
    }

    private void OnConsumableValueChanged()
    {
        var handler = ConsumableValueChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
