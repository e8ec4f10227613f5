/*
 * Specializes GameObjectsSwitcher for SoldierBattleResultData and adds no members of its own.
 */
using UnityEngine;

public class ResultBattleSoldierSwitcher : GameObjectsSwitcher<SoldierBattleResultData>
{
}
