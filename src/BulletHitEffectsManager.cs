using UnityEngine;

/// <summary>
/// Plays the visual effects of hits: a bullet striking a soldier or striking the scenery. The
/// effect of a weapon is the prefab Effects/Hits/&lt;weapon&gt; (or Effects/Hits/Default), and it
/// is destroyed after a while.
/// </summary>
public sealed class BulletHitEffectsManager : Singleton<BulletHitEffectsManager>
{
    private const string EFFECTS_PATH = "Effects/Hits/";
    private const string ENVIRONMENT_SUFFIX = "Environment";
    private const string DEFAULT_EFFECT_NAME = "Default";

    [SerializeField]
    [Tooltip("Seconds an effect lives before it is destroyed.")]
    private float effectLifetime = 2f;

    private readonly IResourceHelper resourceHelper = new ResourcesHelper(false, false);

    /// <summary>
    /// Plays the effect of the attack's bullet striking a soldier.
    /// </summary>
    public void PlayHitSoldierFx(WeaponAttackInfo weaponAttackInfo, PivotInfo hitInfo)
    {
        PlayEffect(weaponAttackInfo.WeaponName.ToString(), hitInfo);
    }

    /// <summary>
    /// Plays the effect of the attack's bullet striking the scenery.
    /// </summary>
    public void PlayHitEnvironmentFx(WeaponAttackInfo weaponAttackInfo, PivotInfo hitInfo)
    {
        PlayEffect(weaponAttackInfo.WeaponName + ENVIRONMENT_SUFFIX, hitInfo);
    }

    private void PlayEffect(string effectName, PivotInfo hitInfo)
    {
        GameObject prefab = resourceHelper.LoadPrefab(EFFECTS_PATH + effectName);
        if (prefab == null)
        {
            prefab = resourceHelper.LoadPrefab(EFFECTS_PATH + DEFAULT_EFFECT_NAME);
        }

        if (prefab == null)
        {
            return;
        }

        GameObject effect = (GameObject)Instantiate(prefab, hitInfo.Position, hitInfo.Rotation);
        Destroy(effect, effectLifetime);
    }
}
