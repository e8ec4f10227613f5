/*
 * Static factory that builds soldier game objects from prefabs loaded through a resource helper.
 * CreateSoldierAvatar loads a weapon-specific avatar prefab and, for enemy or legendary classes,
 * swaps in a blank's mesh. It then stores the weapon and builds the genome. CreateBattleSoldier
 * and CreateAnimatedSoldier both call it, parent the avatar under a pivot and configure the
 * pivot's view component and render layer. Battle soldiers take their layer from their camp.
 * Animated soldiers use a caller-supplied layer and also get a weapon-changing component.
 */
using System;

using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Common.Utils;

using UnityEngine;

/// <summary>
/// Assamble soldiers.
/// </summary>
public class SoldierAssembler
{
    /// <summary>
    /// Create a battle soldier 
    /// </summary>
    /// <param name="battleSoldier">A battle soldier data</param>
    /// <returns>Instance of a battle soldier</returns>
    public static BattleSoldierView CreateBattleSoldier(BattleSoldier battleSoldier)
    {
        AssertUtils.NotNull(battleSoldier, "soldier");

        var soldierAvatar = CreateSoldierAvatar(battleSoldier.Genome, battleSoldier.CurrentWeapon, battleSoldier.Class, AvatarState.Normal);
        IResourceHelper resourceHelper = new ResourcesHelper();

        // The template supplies the pivot and its BattleSoldierView; the avatar created above is
        // parented into it below.
        var battleSoldierTemplate = resourceHelper.LoadPrefab("Soldiers/Templates/BattleSoldierTemplate");
        var pivot = GameObject.Instantiate(battleSoldierTemplate);
        // For a camp value A and id 3, the pivot is named "A_Soldier#3".
        pivot.name = string.Format("{0}_Soldier#{1}", battleSoldier.Identity.Camp, battleSoldier.Identity.Id);

        var battleSoldierView = pivot.GetComponent<BattleSoldierView>();
        // The avatar is handed to the view before either Initialize call. The second Initialize,
        // with the Steady idle state, runs only after the avatar sits under the pivot.
        battleSoldierView.SetSoldierAvatar(soldierAvatar);
        battleSoldierView.Initialize(battleSoldier);

        SetSoldierPivot(soldierAvatar.transform, pivot.transform);
        battleSoldierView.Initialize(AnimatedSoldier.DefaultIdleState.Steady);
        // The layer name is the camp's enum name; a camp without a matching layer throws
        // ArgumentException after the objects have already been instantiated.
        SetLayer(battleSoldierView.transform, battleSoldier.Identity);

        return battleSoldierView;
    }

    /// <summary>
    /// Create a animated soldier.
    /// </summary>
    /// <param name="soldierIdentity">A soldier data</param>
    /// <param name="soldierSkills">A soldier skill</param>
    /// <param name="layer">A layer number</param>
    /// <param name="avatarState">An avatar state</param>
    /// <returns>Instance of a animated soldier</returns>
    public static AnimatedSoldier CreateAnimatedSoldier(
        ISoldierIdentityContainer soldierIdentity, 
        ISoldierSkillsContainer soldierSkills, 
        int layer, 
        AvatarState avatarState = AvatarState.Normal)
    {
        // Unlike the battle path, the weapon comes from the skills container and the avatar state
        // from the caller.
        var soldierAvatar = CreateSoldierAvatar(soldierIdentity.Genome, soldierSkills.EquippedWeapon, soldierIdentity.Class, avatarState);

        // Pivot for avatar
        var pivot = new GameObject(string.Format("{0} #{1}", soldierIdentity.FullName, soldierIdentity.Id));
        // The pivot is built in code rather than from a template, and UISoldier is the
        // AnimatedSoldier subclass attached to it.
        pivot.AddComponent<VisualEffectObjectCache>();
        var animatedSoldier = pivot.AddComponent<UISoldier>();

        animatedSoldier.SetSoldierAvatar(soldierAvatar);
        animatedSoldier.Initialize(AnimatedSoldier.DefaultIdleState.Ready);

        SetSoldierPivot(soldierAvatar.transform, pivot.transform);
        // This is called after parenting, so the avatar is already under the pivot when the layer
        // is applied.
        pivot.transform.SetLayerRecursively(layer);

        // Advances the avatar's Animator by one second once, before the soldier is returned.
        soldierAvatar.GetComponent<Animator>().Update(1f);

        // Added last, after initialization, and given the same skills container the weapon was
        // read from.
        var weaponChanger = animatedSoldier.gameObject.AddComponent<AnimatedSoldierWeaponChanging>();
        weaponChanger.Initialize(animatedSoldier, soldierSkills);
        return animatedSoldier;
    }

    /// <summary>Create soldier avatar for battle, that contains visual avatar parts, weapon model, etc.</summary>
    /// <param name="genome">Parameters to create avatar representation.</param>
    /// <param name="weapon">Weapon model what will be attached to soldier.</param>
    /// <param name="soldierClass">Soldier description.</param>
    /// <param name="state">Specifies state in which avatar will be build.</param>
    /// <returns>Instance of soldier avatar.</returns>
    public static SoldierAvatar CreateSoldierAvatar(Genome genome, WeaponName weapon, SoldierClass soldierClass, AvatarState state)
    {
        // Example: WeaponName.EMP maps to "Soldiers/SoldiersWithWeapons/SoldierWithGrenade", and
        // any weapon outside the grenade group uses its own enum name after "SoldierWith".
        string weaponPrefabName = GetTemplatePrefabName(weapon);
        string path = string.Format("{0}{1}", "Soldiers/SoldiersWithWeapons/", weaponPrefabName);
        IResourceHelper resourceHelper = new ResourcesHelper(false, false);
        GameObject prefab = resourceHelper.LoadPrefab(path);

        if (!prefab)
        {
            Logger.LogError(string.Format("Cannot find soldier avatar, loading default trooper class with {0}.", weapon));
            weaponPrefabName = GetTemplatePrefabName(weapon);
            path = string.Format("{0}{1}", "Soldiers/SoldiersWithWeapons/", weaponPrefabName);
            prefab = resourceHelper.LoadPrefab(path);
        }

        // Final fallback to a fixed default prefab path, used when the weapon-specific prefab
        // could not be loaded.
        if (!prefab)
        {
            Logger.LogError(string.Format("Cannot find avatar with weapon {0}, load default avatar with assault rifle", weapon));
            path = string.Format("{0}{1}", "Soldiers/SoldiersWithWeapons/", "SoldierWithRLDefault");
            prefab = resourceHelper.LoadPrefab(path);
        }

        GameObject soldierAvatarPrefab = GameObject.Instantiate(prefab);
        // Instantiate runs SoldierAvatar.Awake on an active instance, so equipment caching and the
        // FootsRoot child exist before the mesh swap below.
        SoldierAvatar soldierAvatar = soldierAvatarPrefab.GetComponent<SoldierAvatar>();

        // Setup alien soldier mesh using fake soldier
        if (SoldierClassUtils.IsEnemySoldier(soldierClass) || SoldierClassUtils.IsLegendarySoldier(soldierClass))
        {
            string alienPrefabPath = GetBlankPrefabPath(soldierClass);
            GameObject fakeSoldierPrefab = resourceHelper.LoadPrefab(alienPrefabPath);

            if (fakeSoldierPrefab)
            {
                SoldierBlank soldierBlank = fakeSoldierPrefab.GetComponent<SoldierBlank>();
                SetupSoldierUsingBlank(soldierBlank, soldierAvatar);
            }
        }

        // The weapon is stored before BuildAvatar runs the genome assembler on this avatar.
        soldierAvatar.InitializeWeapon(weapon);
        soldierAvatar.BuildAvatar(soldierClass, genome, state);

        return soldierAvatar;
    }
    
    private static void SetSoldierPivot(Transform soldierTransform, Transform pivot)
    {
        soldierTransform.SetParent(pivot.transform);
        soldierTransform.Reset();
    }

    private static string GetTemplatePrefabName(WeaponName weaponName)
    {
        string weaponTypeName;

        // Grenade-type weapons share one avatar prefab.
        switch (weaponName)
        {
            case WeaponName.ACCM:
            case WeaponName.M26M:
            case WeaponName.EMP:
            case WeaponName.DRG:
            case WeaponName.Slave:
            case WeaponName.TDS:
                weaponTypeName = "Grenade";
                break;
            default:
                weaponTypeName = weaponName.ToString();
                break;
        }

        return string.Format("SoldierWith{0}", weaponTypeName);
    }

    private static string GetBlankPrefabPath(SoldierClass soldierClass)
    {
        string path;

        // The enemy check comes first, so a class that satisfies both helpers resolves to the
        // Enemies folder. Other classes throw, but CreateSoldierAvatar calls this only for enemy
        // or legendary classes.
        if (SoldierClassUtils.IsEnemySoldier(soldierClass))
        {
            path = string.Format("{0}{1}", "Soldiers/Blanks/Enemies/", soldierClass);
        }
        else if (SoldierClassUtils.IsLegendarySoldier(soldierClass))
        {
            path = string.Format("{0}{1}", "Soldiers/Blanks/Legendary/", soldierClass);
        }
        else
        {
            throw new NotSupportedException(string.Format("Class {0} is not supported.", soldierClass));
        }

        return path;
    }

    private static void SetLayer(Transform soldierTransform, SoldierIdentity identity)
    {
        // Checking the full layer list first gives an explicit error instead of using the -1 that
        // LayerMask.NameToLayer returns for an unknown name.
        string layerName = identity.Camp.ToString();
        var layerNames = UnityUtils.GetLayers();

        if (!layerNames.Contains(layerName))
        {
            throw new ArgumentException(string.Format("There is no layer in the game with name {0}", layerName));
        }

        var layerNumber = LayerMask.NameToLayer(layerName);

        soldierTransform.SetLayerRecursively(layerNumber);
    }

    private static void SetupSoldierUsingBlank(SoldierBlank blank, SoldierAvatar soldierAvatar)
    {
        var blankMeshRenderer = blank.SkinnedMeshRenderer;
        // Takes the first skinned renderer, including inactive children, as the avatar's body
        // mesh.
        var soldierRenderer = soldierAvatar.GetComponentsInChildren<SkinnedMeshRenderer>(true)[0];

        // Only mesh, materials and bounds are copied. The renderer keeps its own bone transforms,
        // which are remapped by name below.
        soldierRenderer.sharedMesh = blankMeshRenderer.sharedMesh;
        soldierRenderer.sharedMaterials = blankMeshRenderer.sharedMaterials;
        soldierRenderer.localBounds = blankMeshRenderer.localBounds;

        CopyBones(blankMeshRenderer, soldierRenderer);

        soldierAvatar.GradientMapVariationsCount = blank.GradientMapVariationsCount;
    }

    private static void CopyBones(SkinnedMeshRenderer sourceRenderer, SkinnedMeshRenderer targetRenderer)
    {
        var sourceBones = sourceRenderer.bones;
        
        // The new array follows the blank's bone order, because the blank mesh's skin weights
        // index bones by position. Each slot holds the avatar bone with the same name, and null
        // source bones leave null slots. Example: blank bones [Hips, null, Spine] become [avatar
        // Hips, null, avatar Spine].
        var targetBones = new Transform[sourceBones.Length];
        for (int i = 0; i < targetBones.Length; i++)
        {
            var sourceBone = sourceBones[i];
            if (sourceBone != null)
            {
                var targetBone = FindBone(targetRenderer, sourceBone.name);
                targetBones[i] = targetBone;
            }
        }
        
        // Assigned as a whole array because SkinnedMeshRenderer.bones returns a copy, so changes
        // to the returned array would not reach the renderer.
        targetRenderer.bones = targetBones;
    }

    private static Transform FindBone(SkinnedMeshRenderer targetRenderer, string name)
    {
        // Searches the renderer's current bones, which still hold the avatar's original rig
        // because the new array is assigned only after CopyBones finishes its loop.
        var targetBones = targetRenderer.bones;
        foreach (var bone in targetBones)
        {
            if (bone && name == bone.name)
            {
                return bone;
            }
        }
        
        // After logging, the fallback looks by name among the renderer transform's direct children
        // only; a null result leaves that bone slot empty.
        Debug.LogError(string.Format("Can't find bone with name {0}. Game object {1}", name, targetRenderer.gameObject.name));
        return targetRenderer.transform.FindChild(name);
    }
}
