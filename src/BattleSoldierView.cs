/*
 * Unity-side view of one soldier in battle, extending AnimatedSoldier and reading or writing
 * health, position, weapon and identity on a BattleSoldier data object. Initialize(BattleSoldier)
 * must run before the Initialize(DefaultIdleState) override, because that override reads Identity
 * and Health. The view follows the data through its HealthChanged, WeaponChanged and Updated
 * events, and unsubscribes on ReleaseSoul or OnDestroy. The death paths move the soldier to the
 * "WalkingDead" layer, discard effects and disable its collider before the base animation runs. A
 * click shows the health bar only when in-game interaction is enabled, but always raises Clicked
 * with the soldier's identity.
 */
using System;
using System.Globalization;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.Unity;
using UnityEngine;

public class BattleSoldierView : AnimatedSoldier
{
    [SerializeField] private UILabel debugId;
    [SerializeField] private HealthBar healthBar;

    private BattleSoldier battleSoldier;
    private bool isIngameInteractionEnabled;

    public event Action<SoldierIdentity> Clicked;

    public int Health
    {
        get { return battleSoldier.Health; }
        private set { battleSoldier.Health = value; }
    }

    public bool IsAlive
    {
        get { return battleSoldier.IsAlive; }
    }

    public bool IsWounded
    {
        // True whenever current health is below maximum, including at zero health.
        get { return Health < battleSoldier.MaxHealth; }
    }

    public SoldierIdentity Identity
    {
        get { return battleSoldier.Identity; }
    }

    public Dranera.PocketTroopers.Common.Position PositionOnGrid
    {
        get { return battleSoldier.CurrentPosition; }
        set { battleSoldier.CurrentPosition = value; }
    }

    public Dranera.PocketTroopers.Common.Position InitialPositionOnGrid
    {
        get { return battleSoldier.InitialPosition; }
    }

    public BulletLauncher BulletLauncher { get; private set; }

    protected void Start()
    {
        StartSteady();
    }

    protected void OnDestroy()
    {
        RemoveEventHandlers();
    }

    public override void Initialize(DefaultIdleState defaultState)
    {
        base.Initialize(defaultState);
        BulletLauncher = Avatar.BulletLauncher;
        debugId.text = Identity.Id.ToString(CultureInfo.InvariantCulture);
        // The id label exists on every soldier but is shown only in battle debug mode.
        debugId.gameObject.SetActive(DebugConfiguration.Instance.BattleDebugMode);
        healthBar.Initialize(Avatar.SoldierRenderer);
        healthBar.SetHealthValue(Health, battleSoldier.MaxHealth);
    }

    /// <summary>
    /// Interaction, layer and collider change immediately, while effects are discarded and
    /// base.Death runs only after the 0.1 second wait.
    /// </summary>
    public override void Death()
    {
        isIngameInteractionEnabled = false;
        SetLayer("WalkingDead");
        var soldierDeathActions = new ExecutingAction[]
        {
            new WaitForSecondsAction(this, 0.1f), // Wait untill !DONT! key fired;
            new FunctionalityAction(() =>
            {
                DiscardAllEffects();
                base.Death();
            })
        };

        LinearMultyAction.ExecuteSequence(soldierDeathActions);
        GetComponent<Collider>().enabled = false;
    }

    public override void ChangeWeapon(WeaponName weapon)
    {
        // Only the data is updated here. The visible switch happens in SoldierData_WeaponChanged,
        // which calls base.ChangeWeapon when battleSoldier raises WeaponChanged.
        battleSoldier.CurrentWeapon = weapon;
    }

    public override void Suffer(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        ShowSufferingEffect(weaponAttackInfo.WeaponName);
        base.Suffer(weaponAttackInfo, isCritical);
    }

    /// <summary>
    /// Unlike Death, the layer, effects and collider are handled synchronously before the suffering
    /// effect and base animation.
    /// </summary>
    public override void SufferFromFatalAttack(WeaponAttackInfo weaponAttackInfo)
    {
        SetLayer("WalkingDead");
        DiscardAllEffects();
        GetComponent<Collider>().enabled = false;
        ShowSufferingEffect(weaponAttackInfo.WeaponName);
        base.SufferFromFatalAttack(weaponAttackInfo);
    }

    public override void Victory()
    {
        DiscardAllEffects();
        base.Victory();
    }

    /// <summary>
    /// Removing handlers is a no-op if they are already gone, so a later OnDestroy after
    /// ReleaseSoul is harmless.
    /// </summary>
    public void ReleaseSoul()
    {
        RemoveEventHandlers();
    }

    public void Initialize(BattleSoldier soldierData)
    {
        battleSoldier = soldierData;
        AddEventHandlers();
    }

    public void AddMaxHealth(int maxHealthDelta)
    {
        battleSoldier.AddMaxHealth(maxHealthDelta);
        healthBar.SetHealthValue(Health, battleSoldier.MaxHealth);
    }

    /// <summary>
    /// Damage and healing go through the Health setter into battleSoldier; the health bar and hint
    /// react only through the HealthChanged handler.
    /// </summary>
    public void ApplyDamage(int damageAmount)
    {
        Health -= damageAmount;
    }

    public void Heal(int healAmount)
    {
        Health += healAmount;
    }

    /// <summary>
    /// Runs the optional suffering step first, then the death chosen by effect type or weapon.
    /// </summary>
    public void SufferingDeath(WeaponAttackInfo weaponAttackInfo, DamageEffectName effectType, bool isCritical)
    {
        ExecutingAction beforeDeathAction = GetSufferingBeforeDeathAction(weaponAttackInfo, isCritical);
        var deathAction = new FunctionalityAction(() =>
                                                      {
                                                          Death(weaponAttackInfo.WeaponName, effectType);
                                                      });
        LinearMultyAction.ExecuteSequence(beforeDeathAction, deathAction);
    }
    
    public void ShowHealthBar(bool infinite = false)
    {
        healthBar.SetHealthValue(battleSoldier.Health, battleSoldier.MaxHealth);
        healthBar.Show(infinite);
    }

    public void HideHealthBar()
    {
        healthBar.Hide();
    }

    public void SetEnabledIngameInteraction(bool isInteractive)
    {
        isIngameInteractionEnabled = isInteractive;
    }

    private void AddEventHandlers()
    {
        battleSoldier.HealthChanged += SoldierData_HealthChanged;
        battleSoldier.WeaponChanged += SoldierData_WeaponChanged;
        battleSoldier.Updated += BattleSoldier_Updated;
    }
    
    private void RemoveEventHandlers()
    {
        if (battleSoldier != null)
        {
            battleSoldier.HealthChanged -= SoldierData_HealthChanged;
            battleSoldier.WeaponChanged -= SoldierData_WeaponChanged;
            battleSoldier.Updated -= BattleSoldier_Updated;
        }
    }

    private ExecutingAction GetSufferingBeforeDeathAction(WeaponAttackInfo weaponAttackInfo, bool isCritical)
    {
        if (WeaponProperties.IsSufferBeforeDeath(weaponAttackInfo))
        {
            float sufferingDuration = GetSufferingDuration(weaponAttackInfo);
            // The wait lasts 60% of the suffering duration, so a 1.5 second suffering gives a 0.9
            // second pause before death starts.
            var wait = new WaitForSecondsAction(this, sufferingDuration * 0.6f);
            var suffering = new FunctionalityAction(() => Suffer(weaponAttackInfo, isCritical));
            return new LinearMultyAction(suffering, wait);
        }

        // Weapons that don't suffer before death return an empty action, so the sequence goes
        // straight to the death step.
        return ExecutingAction.Empty;
    }

    /// <summary>
    /// Any effect other than None takes precedence over the weapon when choosing the death
    /// animation.
    /// </summary>
    private void Death(WeaponName weaponName, DamageEffectName effectType)
    {
        if (effectType != DamageEffectName.None)
        {
            DeathFromEffect(effectType);
        }
        else
        {
            DeathFromWeapon(weaponName);
        }
    }

    private void DeathFromWeapon(WeaponName weaponName)
    {
        switch (weaponName)
        {
            // Fire weapons use the lie-down animation instead of the standard death sequence.
            case WeaponName.FlameThrower:
            case WeaponName.FireBall:
                DiscardAllEffects();
                LieDown();
                break;

            default:
                Death();
                break;
        }
    }

    private void DeathFromEffect(DamageEffectName effectType)
    {
        switch (effectType)
        {
            case DamageEffectName.InstantKarma:
                DiscardAllEffects();
                InstantKarmaLieDown();
                break;

            default:
                Death();
                break;
        }
    }

    private void ShowSufferingEffect(WeaponName weaponName)
    {
        AnimatedSoldierEffect effect = null;

        // Only the rocket and grenade weapons produce the shocker effect; every other weapon shows
        // nothing here.
        switch (weaponName)
        {
            case WeaponName.RocketLauncher:
            case WeaponName.RifleGrenade:
            case WeaponName.RocketLauncherTwo:
                effect = new ShockerEffect(this);
                break;
        }

        if (effect != null)
        {
            effect.Apply();
        }
    }
    
    private void SetLayer(string layerName)
    {
        // Checks that the layer is defined before use and throws ArgumentException otherwise,
        // since NameToLayer would return -1 for an unknown name.
        var layers = UnityUtils.GetLayers();
        if (!layers.Contains(layerName))
        {
            throw new ArgumentException(string.Format("There is no layer in the game with name {0}", layerName));
        }

        int war = LayerMask.NameToLayer(layerName);
        transform.SetLayerRecursively(war);
    }

    /// <summary>
    /// A zero delta changes nothing. Any other delta refreshes the bar, and only a positive one
    /// also shows a white hint, such as "+5" for a delta of 5.
    /// </summary>
    private void SoldierData_HealthChanged(int healthDelta)
    {
        if (healthDelta != 0)
        {
            healthBar.SetHealthValue(Health, battleSoldier.MaxHealth, true);
        }

        if (healthDelta > 0)
        {
            string healStr = "+" + healthDelta.ToString(CultureInfo.InvariantCulture);
            Singleton<HintController>.Instance.ShowHint(transform, healStr, Color.white, BattleHintHelper.DefaultShowingTime);
        }
    }

    private void SoldierData_WeaponChanged()
    {
        base.ChangeWeapon(battleSoldier.CurrentWeapon);
        // Resets the soldier to the layer named after its camp; a camp with no matching layer
        // makes SetLayer throw.
        string layerName = battleSoldier.Identity.Camp.ToString();
        SetLayer(layerName);
    }

    private void BattleSoldier_Updated()
    {
        DiscardAllEffects();
    }

    /// <summary>
    /// Clicked is raised even when interaction is disabled; only showing the health bar depends on
    /// the flag.
    /// </summary>
    private void OnClick()
    {
        if (isIngameInteractionEnabled)
        {
            ShowHealthBar();
        }
        
        OnClicked();
    }

    private void OnClicked()
    {
        // The delegate is copied to a local so a handler removed between the check and the call
        // can't cause a null invocation.
        Action<SoldierIdentity> handler = Clicked;
        if (handler != null)
        {
            handler(Identity);
        }
    }
}
