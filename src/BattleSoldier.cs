/*
 * Holds the display state of one soldier, loaded from SoldierInfo by Update, which the constructor
 * also calls. Health goes through a setter that clamps it to 0..MaxHealth and raises
 * HealthChanged, then raises Killed when health reaches zero. CurrentWeapon raises WeaponChanged
 * on each set. Reanimate and Heal restore the soldier and write the healed health back to the
 * stored info.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

public sealed class BattleSoldier
{
    // it doesn't represent real battle health, it is just for visual purposes.
    private int currentHealth;

    private SoldierInfo initialSoldierInfo;
    private WeaponName currentWeapon;

    public BattleSoldier(SoldierInfo soldierInfo, bool initializeFromHealthPoints)
    {
        Update(soldierInfo, initializeFromHealthPoints);
    }

    public event System.Action<int> HealthChanged;
    public event System.Action<BattleSoldier> Killed;
    public event System.Action WeaponChanged;
    public event System.Action Updated;

    public int Health
    {
        get
        {
            return currentHealth;
        }

        set
        {
            var aliveBeforeHealthChanged = IsAlive;
            // The delta is taken before clamping, so it can exceed the real change: at 10 of 100
            // health, setting -5 reports -15 and leaves 0.
            var delta = value - currentHealth;
            currentHealth = Mathf.Clamp(value, 0, MaxHealth);
            OnHealthChanged(delta);

            // Killed fires only on the alive-to-dead transition, so setting zero again raises
            // nothing; a soldier created with zero health raises nothing either, since
            // currentHealth starts at zero.
            if (currentHealth == 0 && aliveBeforeHealthChanged)
            {
                OnKilled(this);
            }
        }
    }

    public int MaxHealth { get; private set; }

    public Position CurrentPosition { get; set; }

    public WeaponName CurrentWeapon
    {
        get
        {
            return currentWeapon;
        }

        set
        {
            currentWeapon = value;
            OnWeaponChanged();
        }
    }

    public bool IsAlive
    {
        get
        {
            return Health > 0;
        }
    }

    public bool IsWounded
    {
        get
        {
            // Any health below the maximum counts as wounded, including a dead soldier.
            return MaxHealth != currentHealth;
        }
    }

    public Money Money { get; private set; }

    public int SkillPoints { get; private set; }

    public System.Collections.Generic.List<SkillData> Skills { get; private set; }

    public SoldierClass Class { get; private set; }

    public Position InitialPosition { get; private set; }

    public SoldierIdentity Identity { get; private set; }

    public SoldierIdentity TargetVictim { get; set; }

    public Genome Genome { get; private set; }

    public bool IsFriendSoldier { get; private set; }

    public void Update(SoldierInfo soldierInfo, bool initializeFromHealthPoints)
    {
        var gameConfigProvider = new GameConfigProvider();
        initialSoldierInfo = soldierInfo;
        IsFriendSoldier = soldierInfo.IsFriendSoldier;
        TargetVictim = soldierInfo.DefaultTarget;
        InitialPosition = soldierInfo.StartPosition;
        CurrentPosition = InitialPosition;
        Class = soldierInfo.Class;
        Identity = soldierInfo.Identity;
        SkillPoints = soldierInfo.SkillPointsBonus;
        Skills = new System.Collections.Generic.List<SkillData>(soldierInfo.SkillRewards);
        Money = soldierInfo.MoneyBonus;
        Genome = soldierInfo.Genome;

        // MaxHealth is set before Health so the setter's clamp uses the new maximum. With
        // initializeFromHealthPoints both come from GetMaxHealth, so the soldier starts at full
        // health; otherwise both are copied from the info.
        MaxHealth = initializeFromHealthPoints ? gameConfigProvider.GetMaxHealth(initialSoldierInfo.HealthPoints) : initialSoldierInfo.MaxHealth;
        Health = initializeFromHealthPoints ? gameConfigProvider.GetMaxHealth(initialSoldierInfo.HealthPoints) : initialSoldierInfo.Health;

        if (IsAlive)
        {
            var newStartWeapon = initialSoldierInfo.StartWeapon;
            // The weapon is reassigned through the property only when it differs, so WeaponChanged
            // fires only on a real change; the dead branch sets the field and raises nothing.
            if (currentWeapon != newStartWeapon)
            {
                CurrentWeapon = newStartWeapon;
            }
        }
        else
        {
            // Dead soldiers need a weapon set too, to play the death pose properly.
            currentWeapon = initialSoldierInfo.StartWeapon;
        }

        OnUpdated();
    }

    public void Reanimate()
    {
        var newStartWeapon = initialSoldierInfo.StartWeapon;
        if (currentWeapon != newStartWeapon)
        {
            CurrentWeapon = newStartWeapon;
        }

        Heal();
    }

    public void AddMaxHealth(int maxHealthDelta)
    {
        // Both values grow by the same delta with no clamping or Killed check, and HealthChanged
        // reports 0: at 40 of 100, adding 20 gives 60 of 120.
        currentHealth += maxHealthDelta;
        MaxHealth += maxHealthDelta;

        OnHealthChanged(0);
    }

    public void Heal()
    {
        Health = MaxHealth;
        // Keeps the stored SoldierInfo's health in line with the healed value.
        initialSoldierInfo.Health = Health;
    }

    private void OnHealthChanged(int delta)
    {
        if (HealthChanged != null)
        {
            HealthChanged(delta);
        }
    }

    private void OnKilled(BattleSoldier soldier)
    {
        if (Killed != null)
        {
            Killed(soldier);
        }
    }

    private void OnWeaponChanged()
    {
        if (WeaponChanged != null)
        {
            WeaponChanged();
        }
    }

    private void OnUpdated()
    {
        if (Updated != null)
        {
            Updated();
        }
    }
}
