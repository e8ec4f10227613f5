/*
 * Resumes an interrupted battle after a successful re-login while the player is on the military
 * base. The login event is hooked in Awake and unhooked in OnDestroy. When the login profile
 * carries battle preparation state, the battle type picks which game subsystem continues or
 * returns to that battle.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;
using BattleType = Dranera.PocketTroopers.Common.BattleType;
using Dranera.Unity.Common.Networking;

public sealed class MilitaryBaseReloginHandler : MonoBehaviour
{
    private MilitaryBaseLocation location;

    private Game Game
    {
        get { return GameContext.Game; }
    }

    private void Awake()
    {
        // Awake throws when the current location is not a military base, so in other scenes the
        // login event is never hooked.
        location = Game.CurrentLocation as MilitaryBaseLocation;
        if (location == null)
        {
            throw new InvalidComponentException(string.Format("Component {0} can be assigned to any game object only in MilitaryBase scene.", GetType().Name));
        }

        Game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
    }

    private void OnDestroy()
    {
        Game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        var battlePreparationState = e.ProfileData.BattlePreparingStateData;
        // With no saved preparation state there is nothing to resume, and the login is ignored.
        if (battlePreparationState != null)
        {
            ContinueCurrentMission(battlePreparationState);
        }
    }

    private void ContinueCurrentMission(BattlePreparingStateData battlePreparationState)
    {
        switch (battlePreparationState.BattleType)
        {
            // Arena and history battles show the persistent loading screen and continue with an
            // empty soldier mapping. The other types hand the saved state to the matching
            // subsystem's GoToBattleLocation without showing a loading screen here.
            case BattleType.Arena:
                PersistentGenericSingleton<LoadingScreen>.Instance.Show();
                Game.Arena.ContinueBattle(new Dictionary<SoldierIdentity, SoldierIdentity>());
                break;
            case BattleType.History:
                PersistentGenericSingleton<LoadingScreen>.Instance.Show();
                Game.BattleHistory.ContinueBattle(new Dictionary<SoldierIdentity, SoldierIdentity>());
                break;
            case BattleType.Campaign:
                Game.Player.Campaign.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.Farm:
                Game.Player.Farm.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.Boss:
                Game.Player.Bosses.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.Ladder:
                Game.Player.Ladder.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.VipCampaign:
                Game.Player.VipCampaignChain.GoToBattleLocation(battlePreparationState);
                break;
            default:
                // Any battle type not listed throws, and the throw happens inside the login event
                // handler.
                throw new ArgumentException(string.Format("There is no battle type {0}", battlePreparationState.BattleType));
        }
    }
}
