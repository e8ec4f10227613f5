/*
 * Shows a shock effect while the soldier is stunned. OnApplied loads the prefab, parents a copy of
 * it to the avatar's chest and starts the stun animation; OnDiscarded destroys that copy, which
 * effectObject holds between the two.
 */
using UnityEngine;

/// <summary>
/// The shock of a rocket or rifle grenade hit: a shock effect on the soldier's chest while the
/// soldier is stunned.
/// </summary>
public sealed class ShockerEffect : AnimatedSoldierEffect
{
    private const string EFFECT_PREFAB_PATH = "Effects/ShockerEffect";

    private GameObject effectObject;

    public ShockerEffect(AnimatedSoldier soldier)
        : base(soldier)
    {
    }

    protected override void OnApplied()
    {
        IResourceHelper resourceHelper = new ResourcesHelper(false, false);
        GameObject prefab = resourceHelper.LoadPrefab(EFFECT_PREFAB_PATH);
        if (prefab != null && Soldier.Avatar != null)
        {
            // With no chest bone, the effect hangs on the avatar's root transform instead.
            Transform pivot = Soldier.Avatar.ChestBone != null ? Soldier.Avatar.ChestBone : Soldier.Avatar.transform;
            effectObject = Object.Instantiate(prefab);
            effectObject.transform.SetParent(pivot);
            effectObject.transform.Reset();
        }

        // Checked apart from the prefab, so the stun still starts when the prefab fails to load.
        if (Soldier.Avatar != null && Soldier.Avatar.AnimLibrary != null)
        {
            Soldier.Avatar.AnimLibrary.StartStun();
        }
    }

    protected override void OnDiscarded()
    {
        if (effectObject != null)
        {
            Object.Destroy(effectObject);
            // Cleared so that a second discard finds nothing to destroy.
            effectObject = null;
        }
    }
}
