/*
 * Builds the slot's soldier through SoldierAssembler as an animated soldier in the Normal avatar
 * state, on the layer named by the caller, and returns its GameObject.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class SoldierSlotUiSoldeirCreator : SoldierSlotSoldierCreator
{
    public override GameObject CreateSoldier(ISoldierIdentityContainer soldierIdentity, ISoldierSkillsContainer soldierSkills, string layer)
    {
        int uiAnimationLayer = LayerMask.NameToLayer(layer);
        var newSoldier = SoldierAssembler.CreateAnimatedSoldier(soldierIdentity, soldierSkills, uiAnimationLayer, AvatarState.Normal);
        return newSoldier.gameObject;
    }
}
