/*
 * Runs a battle locally by handing battle requests to a multiwave data provider and turning its
 * callbacks into a location change or re-raised events. InitiateBattle asks the provider for a
 * mission. When the provider reports the battle initiated, its preparing-state data is wrapped in
 * a preparation context and the game switches to the scene named by that data's location. Errors
 * and battle logs from the provider are passed on unchanged to this object's own subscribers.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Friends;
using Dranera.PocketTroopers.Common.Karma;
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers;

public sealed class OfflineArena : IBattleInitiator, IBattleLauncher
{
    private readonly IMultiwaveBattleDataProvider battleDataProvider;

    public OfflineArena(IMultiwaveBattleDataProvider battleDataProvider)
    {
        this.battleDataProvider = battleDataProvider;
        // Subscribing in the constructor wires every callback before InitiateBattle or
        // ContinueBattle can start the provider's asynchronous loading.
        this.battleDataProvider.InitiateBattleError += this.BattleDataProvider_InitiateBattleError;
        this.battleDataProvider.BattleInitiated += this.BattleDataProvider_BattleInitiated;
        this.battleDataProvider.BattleLogReceived += this.BattleDataProvider_BattleLogReceived;
    }

    public event Action<BattleLogReceivedEventArgs> BattleLogReceived;

    public event Action InitiateBattleError;

    public void InitiateBattle()
    {
        // The battle location is not entered on return from this call; that happens later, from
        // the provider's BattleInitiated callback.
        this.battleDataProvider.InitiateMission();
    }

    public void ContinueBattle(IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets)
    {
        this.battleDataProvider.ContinueMission();
    }

    public void LeaveBattle()
    {
    }

    private void BattleDataProvider_InitiateBattleError()
    {
        this.OnInitiateBattleError();
    }

    private void BattleDataProvider_BattleInitiated(BattlePreparingStateEventArgs e)
    {
        this.LoadBattleLocation(e.BattlePreparingStateData);
    }

    private void BattleDataProvider_BattleLogReceived(BattleLogReceivedEventArgs e)
    {
        this.OnBattleLogReceived(e);
    }

    private void LoadBattleLocation(BattlePreparingStateData battlePreparingStateData)
    {
        var game = GameContext.Game;
        var context = new BattlePreparationContext(battlePreparingStateData, new StubBattlePreparationComponent());
        var location = new BattleLocation(game, context, this);

        var battleLocationName = battlePreparingStateData.BattleLocationBack.LocationName;
        game.ChangeLocation(location, battleLocationName.ToScene(), false);
    }

    private void OnBattleLogReceived(BattleLogReceivedEventArgs e)
    {
        // The delegate is copied to a local first, so a subscriber leaving between the null check
        // and the call cannot cause a null invocation.
        var handler = this.BattleLogReceived;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void OnInitiateBattleError()
    {
        var handler = this.InitiateBattleError;
        if (handler != null)
        {
            handler();
        }
    }
}
