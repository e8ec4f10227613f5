/*
 * Turns an executor and victim pairing into an ordered array of battle actions to run on the given
 * grid. CreateTorture first copies both soldiers' grid positions, weapons and skills into fields,
 * which the other private methods read. It then appends the victim's defensive action, followed by
 * the executor's offensive actions. The offensive part is an optional parameter bonus, one melee
 * or ranged attack with the executor's weapon, and an optional grenade hit added by certain
 * executor skills. Each damage entry carries a fixed 50 damage, with an effect chosen by weapon,
 * or a reflect effect when the victim has ReactiveShield.
 */
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;

public class TortureAssembler
{
    /// <summary>
    /// Damage on every log item; the same value is also passed to the victim's Regeneration,
    /// RichEffect and Analytics actions.
    /// </summary>
    private const int DEFAULT_DAMAGE_AMOUNT = 50;
    /// <summary>
    /// Grid cell (7, 2) given to the TeleportationAction built for a victim with Teleportation.
    /// </summary>
    private const int DEFAULT_TELEPORT_X = 7;
    private const int DEFAULT_TELEPORT_Y = 2;

    private readonly Grid battleGrid;

    /// <summary>
    /// These fields are overwritten at the start of each CreateTorture call and read by the builder
    /// methods below, so values from the previous call remain until then.
    /// </summary>
    private Position actorPosition;
    private Position victimPosition;
    private WeaponName executorWeapon;
    private SkillName executorSkill;
    private WeaponName victimWeapon;
    private SkillName victimSkill;

    public TortureAssembler(Grid battleGrid)
    {
        this.battleGrid = battleGrid;
    }

    /// <summary>
    /// Example: an executor with Analytics and a Knife against a victim with Invisibility yields
    /// InvisibilityAction, then a TakenDamageReducePercent bonus for the executor, then a
    /// KnifeAttack melee action, three in all.
    /// </summary>
    public IExecutable[] CreateTorture(
        TortureSoldierData executor,
        TortureSoldierData victim,
        bool isTortureMortal,
        bool isTortureCritical)
    {
        // At most four actions result: one defensive action, plus the bonus, the attack and the
        // grenade on the offensive side.
        List<IExecutable> battleActionsFlow = new List<IExecutable>(capacity: 4);

        // This must run before both builders, which read the skill, weapon and position fields
        // rather than the parameters.
        this.InitializeActionCharecteristics(executor, victim);

        IExecutable[] defensiveActions = GetVictimDefensiveActions(executor, victim);
        IExecutable[] offensiveActions = GetExecutorOffensiveActions(executor, victim, isTortureMortal, isTortureCritical);

        // Defensive actions go first, so the victim's skill comes before the attack in the
        // sequence.
        foreach (IExecutable action in defensiveActions)
        {
            battleActionsFlow.Add(action);
        }

        foreach (IExecutable action in offensiveActions)
        {
            battleActionsFlow.Add(action);
        }

        return battleActionsFlow.ToArray();
    }

    private IExecutable[] GetVictimDefensiveActions(TortureSoldierData executor, TortureSoldierData victim)
    {
        List<IExecutable> battleActionsFlow = new List<IExecutable>(capacity: 2);

        SoldierIdentity victimIdentity = victim.BattleSoldier.Identity;

        // Produces at most one action; a skill not listed here adds nothing, and the method
        // returns an empty array.
        switch (victimSkill)
        {
            case SkillName.Regeneration:
                var regenerationAction = new RegenerationAction(
                    victimIdentity,
                    battleGrid,
                    ActionName.Regeneration,
                    DEFAULT_DAMAGE_AMOUNT);

                battleActionsFlow.Add(regenerationAction);
                break;

            case SkillName.RichEffect:
                var richEffectVisualizationAction = new RichEffectVisualizationAction(
                    victimIdentity,
                    battleGrid,
                    ActionName.RichEffectVisualization,
                    DEFAULT_DAMAGE_AMOUNT);

                battleActionsFlow.Add(richEffectVisualizationAction);
                break;

            case SkillName.Analytics:
                var analysisAction = new ApplyParameterBonusAction(
                    victimIdentity,
                    battleGrid,
                    ActionName.ParameterBonusApply,
                    BaseParameter.TakenDamageReducePercent,
                    DEFAULT_DAMAGE_AMOUNT);

                battleActionsFlow.Add(analysisAction);
                break;

            case SkillName.Invisibility:
                var invisibilityAction = new InvisibilityAction(victimIdentity, battleGrid);

                battleActionsFlow.Add(invisibilityAction);
                break;

            case SkillName.Teleportation:
                // The destination is fixed; the action also receives Vector3.zero and the
                // executor's current world position.
                var teleportPosition = new Position(DEFAULT_TELEPORT_X, DEFAULT_TELEPORT_Y);
                var teleportationAction = new TeleportationAction(
                    victimIdentity,
                    battleGrid,
                    ActionName.Teleportation,
                    teleportPosition,
                    Vector3.zero,
                    executor.BattleSoldier.transform.position);

                battleActionsFlow.Add(teleportationAction);
                break;

            default:
                break;
        }

        return battleActionsFlow.ToArray();
    }

    private IExecutable[] GetExecutorOffensiveActions(
        TortureSoldierData executor,
        TortureSoldierData victim,
        bool isTortureMortal,
        bool isTortureCritical)
    {
        List<IExecutable> battleActionsFlow = new List<IExecutable>();

        SoldierIdentity victimIdentity = victim.BattleSoldier.Identity;
        SoldierIdentity executorIdentity = executor.BattleSoldier.Identity;

        // These five skills add a grenade hit after the main attack.
        bool isGrenadeByWeapon = executorSkill == SkillName.GrenadeLauncher || executorSkill == SkillName.GrenadeWay || executorSkill == SkillName.ExplodingGames || executorSkill == SkillName.Penetration || executorSkill == SkillName.Snipe;

        var damageLog = new DamageLog(1);
        var damageLogItem = this.CreateDamageItem(victim.BattleSoldier.Identity, executorWeapon);

        // When a grenade hit follows, the mortal flag goes on the grenade item instead and the
        // main attack stays non-mortal. The critical flag goes on both.
        if (!isGrenadeByWeapon)
        {
            damageLogItem.IsMortal = isTortureMortal;
        }

        damageLogItem.IsCritical = isTortureCritical;
        damageLog.AddItem(damageLogItem);

        bool isBoostingSkill = executorSkill == SkillName.Merging || executorSkill == SkillName.Enslavement || executorSkill == SkillName.Analytics;

        if (isBoostingSkill)
        {
            // ParametersNumber marks "no parameter"; each of the three boosting skills maps to a
            // real parameter below.
            BaseParameter parameter = BaseParameter.ParametersNumber;
            switch (executorSkill)
            {
                case SkillName.Merging:
                    parameter = BaseParameter.SoldiersArmyDamagePercent;
                    break;
                case SkillName.Enslavement:
                    parameter = BaseParameter.ArmorCapacity;
                    break;
                case SkillName.Analytics:
                    parameter = BaseParameter.TakenDamageReducePercent;
                    break;
            }

            if (parameter != BaseParameter.ParametersNumber)
            {
                // Added before the attack, so the bonus comes before it in the returned order.
                var applyBonusAction = new ApplyParameterBonusAction(executorIdentity, battleGrid, ActionName.ParameterBonusApply, parameter, level: 0);

                battleActionsFlow.Add(applyBonusAction);
            }
        }

        switch (executorWeapon)
        {
            case WeaponName.Knife:
            case WeaponName.Nunchucks:
            case WeaponName.Tentacle:
                // Knife gets KnifeAttack; Nunchucks and Tentacle use the RifleAttack name but
                // still build a melee action that moves between the two grid positions.
                var actionName = (executorWeapon == WeaponName.Knife)
                    ? ActionName.KnifeAttack
                    : ActionName.RifleAttack;

                var meleeAttackItem = new MeleeAttackCompositeAction(
                    executorIdentity,
                    battleGrid,
                    victimIdentity,
                    actorPosition,
                    victimPosition,
                    damageLog,
                    actionName,
                    executorWeapon,
                    WeaponAttackType.Primary);

                battleActionsFlow.Add(meleeAttackItem);
                break;

            default:
                // Every other weapon attacks from range and targets the victim's soldier object
                // rather than a grid position.
                var distantAttackAction = new DistantAttackAction(
                    executorIdentity,
                    battleGrid,
                    ActionName.RifleAttack,
                    victim.BattleSoldier,
                    damageLog,
                    executorWeapon,
                    WeaponAttackType.Primary);

                battleActionsFlow.Add(distantAttackAction);
                break;
        }

        if (isGrenadeByWeapon)
        {
            // Overwritten in every case, because isGrenadeByWeapon is true only for the five
            // skills mapped below.
            WeaponName grenadeWeaponName = WeaponName.Knife;
            switch (executorSkill)
            {
                case SkillName.GrenadeLauncher:
                    grenadeWeaponName = WeaponName.GrenadeLauncher12;
                    break;
                case SkillName.GrenadeWay:
                case SkillName.ExplodingGames:
                case SkillName.Penetration:
                    grenadeWeaponName = WeaponName.GrenadeLauncher15;
                    break;
                case SkillName.Snipe:
                    grenadeWeaponName = WeaponName.GrenadeLauncher17;
                    break;
            }

            // The grenade hit has its own log, so its effect comes from the grenade weapon and not
            // the executor's weapon. Example: Snipe gives GrenadeLauncher17 and a StunAttacker
            // effect, unless the victim has ReactiveShield.
            var grenadeDamage = new DamageLog(1);
            var grenadeDamageItem = this.CreateDamageItem(victim.BattleSoldier.Identity, grenadeWeaponName);
            grenadeDamageItem.IsMortal = isTortureMortal;
            grenadeDamageItem.IsCritical = isTortureCritical;
            grenadeDamage.AddItem(grenadeDamageItem);

            var grenadeAttack = new GrenadeAttackCompositeAction(
                executorIdentity,
                battleGrid,
                victim.BattleSoldier.Identity,
                grenadeDamage,
                ActionName.GrenadeHit,
                grenadeWeaponName,
                executor.Weapon,
                WeaponAttackType.Primary);

            battleActionsFlow.Add(grenadeAttack);
        }

        return battleActionsFlow.ToArray();
    }

    /// <summary>
    /// Snapshots both soldiers. The victimSkill stored here also decides the damage effect in
    /// GetDamageItemEffect.
    /// </summary>
    private void InitializeActionCharecteristics(TortureSoldierData executor, TortureSoldierData victim)
    {
        actorPosition = executor.BattleSoldier.PositionOnGrid;
        victimPosition = victim.BattleSoldier.PositionOnGrid;
        executorWeapon = executor.Weapon;
        executorSkill = executor.Skill;
        victimWeapon = victim.Weapon;
        victimSkill = victim.Skill;

        Logger.Log(string.Format("Try to create battle actions' flow. Executor weapon: {0}, executor skill: {1}, victim weapon: {2}, victim skill: {3}",
            executorWeapon, executorSkill, victimWeapon, victimSkill), "TORTURE_ROOM");
    }

    private DamageLogItem CreateDamageItem(SoldierIdentity victimIdentity, WeaponName weaponName)
    {
        const bool isCritical = false;
        const bool isFatal = false;
        // Both flags start false; callers then set IsCritical, and IsMortal where it applies, from
        // the requested flags.
        var damageLogItem = new DamageLogItem(victimIdentity, DEFAULT_DAMAGE_AMOUNT, isCritical: false)
        {
            IsCritical = isCritical,
            IsFatal = isFatal
        };

        var damageEffectLog = GetDamageItemEffect(weaponName);
        damageLogItem.AddDamageItemEffect(damageEffectLog);

        return damageLogItem;
    }

    private DamageEffectLog GetDamageItemEffect(WeaponName weaponName)
    {
        // ReactiveShield overrides the weapon, so every damage item against such a victim, main or
        // grenade, gets ReflectActive.
        if (victimSkill == SkillName.ReactiveShield)
        {
            return new DamageEffectLog(DamageEffectName.ReflectActive, logParameters: null);
        }

        DamageEffectName damageEffectName;
        // Tentacle shares FreezeAttacker with GrenadeLauncher12, and any weapon not listed, such
        // as Knife, gets NoEffect.
        switch (weaponName)
        {
            case WeaponName.GrenadeLauncher12:
            case WeaponName.Tentacle:
                damageEffectName = DamageEffectName.FreezeAttacker;
                break;
            case WeaponName.GrenadeLauncher15:
            case WeaponName.GrenadeLauncher34:
            case WeaponName.GrenadeLauncher35:
                damageEffectName = DamageEffectName.FreezeVictim;
                break;
            case WeaponName.GrenadeLauncher17:
                damageEffectName = DamageEffectName.StunAttacker;
                break;
            case WeaponName.GrenadeLauncher23:
                damageEffectName = DamageEffectName.StunVictim;
                break;
            default:
                damageEffectName = DamageEffectName.NoEffect;
                break;
        }

        return new DamageEffectLog(damageEffectName, logParameters: null);
    }
}
