/*
 * Builds a soldier model from a fixed prefab and returns it. The prefab is chosen by the
 * serialized skin (unoccupied, hospital or training) and by the soldier's class. CreateSoldier
 * gets a resource path from GetPrefabPath, which picks one of three path helpers. It then loads
 * and instantiates that prefab through ResourcesHelper and moves the new object and all its
 * children onto the named layer. Finally SetupSoldierGenome builds the avatar on the instance.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Utils;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class PredefinedAnimationSoldierCreator : SoldierSlotSoldierCreator
{
    private enum SoldierSkin
    {
        Unoccupied,
        Hospital,
        Training
    }

    /// <summary>
    /// Inspector choice of the prefab family that CreateSoldier loads; the default is Hospital.
    /// </summary>
    [SerializeField]
    private SoldierSkin soldierSkin = SoldierSkin.Hospital;

    public override GameObject CreateSoldier(ISoldierIdentityContainer soldierIdentity, ISoldierSkillsContainer soldierSkills, string layer)
    {
        IResourceHelper resourceHelper = new ResourcesHelper();
        string prefabPath = GetPrefabPath(soldierIdentity.Class);
        GameObject soldierPrefab = resourceHelper.LoadPrefab(prefabPath);
        GameObject newSoldier = Object.Instantiate(soldierPrefab);
        newSoldier.transform.SetLayerRecursively(LayerMask.NameToLayer(layer));
        // The identity object must also implement ISoldierStatusContainer, because
        // SetupSoldierGenome reads State from the result of this cast.
        SetupSoldierGenome(soldierIdentity as ISoldierStatusContainer, soldierIdentity, newSoldier);
        return newSoldier;
    }

    private string GetPrefabPath(SoldierClass soldierClass)
    {
        switch (soldierSkin)
        {
            case SoldierSkin.Unoccupied:
                return GetUnoccupiedSoldierPrefabPath(soldierClass);
            case SoldierSkin.Hospital:
                return GetHospitalSoldierPrefabPath(soldierClass);
            case SoldierSkin.Training:
                return GetTrainingSoldierPrefabPath(soldierClass);
            default:
                // Reached only for a value outside the three declared skins, such as an integer
                // cast to the enum.
                throw new ArgumentOutOfRangeException();
        }
    }

    private string GetUnoccupiedSoldierPrefabPath(SoldierClass soldierClass)
    {
        // A legendary class formats its enum name into the path, so each legendary class needs its
        // own prefab named after it under Legendary; every other class shares the single
        // UnoccupiedSoldier prefab.
        return SoldierClassUtils.IsLegendarySoldier(soldierClass)
            ? string.Format("Soldiers/MilitaryBase/Legendary/Unoccupied{0}", soldierClass)
            : "Soldiers/MilitaryBase/UnoccupiedSoldier";
    }

    private string GetHospitalSoldierPrefabPath(SoldierClass soldierClass)
    {
        return SoldierClassUtils.IsLegendarySoldier(soldierClass)
            ? string.Format("Soldiers/MilitaryBase/Legendary/Hospital{0}", soldierClass)
            : "Soldiers/MilitaryBase/HospitalSoldier";
    }
    
    private string GetTrainingSoldierPrefabPath(SoldierClass soldierClass)
    {
        return SoldierClassUtils.IsLegendarySoldier(soldierClass)
            ? string.Format("Soldiers/MilitaryBase/Legendary/Training{0}", soldierClass)
            : "Soldiers/MilitaryBase/TrainingSoldier";
    }

    /// <summary>
    /// The instantiated prefab must carry a SoldierAvatar, which is built from the class, the
    /// genome and the status converted by ToAvatarState.
    /// </summary>
    private void SetupSoldierGenome(ISoldierStatusContainer soldier, ISoldierIdentityContainer soldierIdentity, GameObject soldierGo)
    {
        SoldierAvatar avatar = soldierGo.GetComponent<SoldierAvatar>();
        avatar.BuildAvatar(soldierIdentity.Class, soldierIdentity.Genome, soldier.State.ToAvatarState());
    }
}
