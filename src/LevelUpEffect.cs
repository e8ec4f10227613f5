using UnityEngine;

/// <summary>
/// The level-up of a soldier shown after a battle: the soldier plays its level-up animation with
/// the level-up effect around it.
/// </summary>
public sealed class LevelUpEffect : AnimatedSoldierEffect
{
    private const string EFFECT_PREFAB_PATH = "Effects/LevelUpEffect";

    /// <summary>
    /// Seconds the effect is shown.
    /// </summary>
    private const float EFFECT_LIFETIME = 3f;

    private GameObject effectObject;

    public LevelUpEffect(AnimatedSoldier soldier)
        : base(soldier)
    {
    }

    protected override void OnApplied()
    {
        if (Soldier.Avatar == null)
        {
            return;
        }

        IResourceHelper resourceHelper = new ResourcesHelper(false, false);
        GameObject prefab = resourceHelper.LoadPrefab(EFFECT_PREFAB_PATH);
        if (prefab != null)
        {
            effectObject = Object.Instantiate(prefab);
            effectObject.transform.SetParent(Soldier.Avatar.transform);
            effectObject.transform.Reset();
            Object.Destroy(effectObject, EFFECT_LIFETIME);
        }

        if (Soldier.Avatar.AnimLibrary != null)
        {
            Soldier.Avatar.AnimLibrary.LevelUp();
        }
    }

    protected override void OnDiscarded()
    {
        if (effectObject != null)
        {
            Object.Destroy(effectObject);
            effectObject = null;
        }
    }
}
