/*
 * Drives the start screen from first load to entering the game. Start subscribes to game and
 * authorization events, shows the loading screen and begins server communication; once
 * communication is up it re-logs in. A successful login loads purchases, resets story and tutorial
 * state, and either resumes a pending battle or enters the military base; a PlayerNotFound failure
 * sends the player into the story or registration instead.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Gui.Logbook;
using Dranera.PocketTroopers.Common.Simulation;
using Tutorial;
using UnityEngine;

public sealed class StartScreenController : MonoBehaviour
{
    private Game Game
    {
        get { return GameContext.Game; }
    }

    private Player Player
    {
        get { return Game.Player; }
    }

    /// <summary>
    /// The as cast yields null when the current location is of another type.
    /// </summary>
    private UnauthorizedLocation Location
    {
        get { return Game.CurrentLocation as UnauthorizedLocation; }
    }

    private AuthorizationController AuthorizationController
    {
        get { return Game.AuthorizationController; }
    }

    private void Start()
    {
        // Handlers are attached before communication starts, so events it raises reach this
        // controller.
        AddEventHandlers();

        PersistentGenericSingleton<LoadingScreen>.Instance.Show();
        Game.InitializeCommunicationWithServer();
    }

    private void OnDestroy()
    {
        // Detaching stops the game and authorization controller from calling into a destroyed
        // controller.
        RemoveEventHandlers();
    }

    private void ContinueMission(BattlePreparingStateData battlePreparationState)
    {
        // Arena and Replay resume through their own ContinueBattle with an empty soldier mapping;
        // other types hand the saved state to the matching player mode; an unlisted type throws,
        // from within the login success handler.
        switch (battlePreparationState.BattleType)
        {
            case BattleType.Arena:
                Game.Arena.ContinueBattle(new Dictionary<SoldierIdentity, SoldierIdentity>());
                break;
            case BattleType.Replay:
                Game.BattleHistory.ContinueBattle(new Dictionary<SoldierIdentity, SoldierIdentity>());
                break;
            case BattleType.Campaign:
                Player.Campaign.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.Farm:
                Player.Farm.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.Bosses:
                Player.Bosses.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.ArenaLadder:
                Player.Ladder.GoToBattleLocation(battlePreparationState);
                break;
            case BattleType.Vip:
                Player.VipCampaignChain.GoToBattleLocation(battlePreparationState);
                break;
            default:
                throw new ArgumentException(string.Format("There is no battle type {0}", battlePreparationState.BattleType));
        }
    }

    private void TryStartStoryBattle()
    {
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialEnabled)
        {
            Location.EnterStory();
        }
        else
        {
            Location.EnterRegistration();
        }
    }

    private void StartGame()
    {
        Game.Shop.LoadPurchasesList();

        PersistentGenericSingleton<StoryManager>.Instance.StopCurrentStoryChapter();
        if (ScriptableSingleton<FeatureConfiguration>.Instance.IsTutorialEnabled)
        {
            PersistentGenericSingleton<TutorialManager>.Instance.IsEnabled = true;
        }

        // A pending battle takes precedence; only without one does the player go to the base.
        if (!TryContinueMission())
        {
            Location.EnterMilitaryBase();
        }
    }

    private bool TryContinueMission()
    {
        // A null state means no battle was being prepared.
        var state = Player.BattlePreparingStateData;
        if (state != null)
        {
            ContinueMission(state);
            return true;
        }

        return false;
    }

    private void AddEventHandlers()
    {
        Game.CommunicationInitialized += Game_CommunicationInitialized;
        AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        AuthorizationController.LoginFailed += AuthorizationController_LoginFailed;
    }

    private void RemoveEventHandlers()
    {
        Game.CommunicationInitialized -= Game_CommunicationInitialized;
        AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
        AuthorizationController.LoginFailed -= AuthorizationController_LoginFailed;
    }

    private void StartAuthorization()
    {
        // The outcome arrives through LoginSucceeded or LoginFailed.
        AuthorizationController.ReLogin();
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        StartGame();
    }

    private void AuthorizationController_LoginFailed(AuthorizationResponseErrorEventArgs e)
    {
        // Other failure reasons are not handled here.
        if (e.FailureReason == AuthorizationFailureReason.PlayerNotFound)
        {
            TryStartStoryBattle();
        }
    }

    private void Game_CommunicationInitialized()
    {
        StartAuthorization();
    }
}
