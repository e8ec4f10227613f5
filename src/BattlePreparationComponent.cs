/*
 * Builds the requests for actions taken before or during a battle: healing and reanimating
 * soldiers, setting and resetting an air strike, and refilling air strikes, reanimations and
 * healings. Each public method logs the request and composes a URL under the current server
 * address. It then hands that URL, the shared REST client and the failure handler to a dedicated
 * operation type and returns it as an IAsyncOperation<EventArgs>. Nothing is kept between calls
 * beyond what the base component holds.
 */
using System;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Communication.Operations.Battles.BattlesPreparation;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public class BattlePreparationComponent : RestComponent, IBattlePreparationComponent
{
    public BattlePreparationComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    /// <summary>
    /// Casts the base class's handler back to the game-specific interface the constructor accepted,
    /// because every operation constructor below takes that type; a stored handler of another type
    /// would make this cast throw InvalidCastException.
    /// </summary>
    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    /// <summary>
    /// Read on every call rather than cached, so each URL uses the server address of whatever Game
    /// the context holds at that moment.
    /// </summary>
    private Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<EventArgs> HealSoldier(int soldierId)
    {
        Logger.Log(string.Format("Create heal battle soldier operation. Params: soldierId: {0}", soldierId));
        var resourceUrl = Game.ServerUrl + "/api/battles/soldier/{0}/heal";
        // Fills the soldier id into the path, e.g. soldierId 42 gives ServerUrl +
        // "/api/battles/soldier/42/heal".
        resourceUrl = string.Format(resourceUrl, soldierId);
        var restOperation = new HealBattleSoldierOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<EventArgs> ReanimateSoldier(int soldierId)
    {
        Logger.Log(string.Format("Create reanimate operation. Params: soldierId: {0}", soldierId));

        var resourceUrl = Game.ServerUrl + "/api/battles/soldier/{0}/resurrect";
        resourceUrl = string.Format(resourceUrl, soldierId);
        var restOperation = new ReanimateBattleSoldierOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<EventArgs> SetAirStrike(int targetSoldierId)
    {
        Logger.Log(string.Format("Create set air strike operation, target: {0}", targetSoldierId));

        var resourceUrl = Game.ServerUrl + "/api/battles/target/{0}/airstrike";
        // The id names the soldier the strike is aimed at, so it goes into the target segment of
        // the path rather than the soldier segment used by heal and reanimate.
        resourceUrl = string.Format(resourceUrl, targetSoldierId);
        var restOperation = new SetAirStrikeOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<EventArgs> ResetAirStrike()
    {
        Logger.Log(string.Format("Create reset air strike operation."));

        // Takes no argument: reset and the three refills below address fixed paths, so there is no
        // formatting step.
        string resourceUrl = Game.ServerUrl + "/api/battles/airstrike/reset";
        var restOperation = new ResetAirStrikeOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<EventArgs> RefillAirStrike()
    {
        Logger.Log(string.Format("Create refill air strikes operation, target. "));

        string resourceUrl = Game.ServerUrl + "/api/battles/airstrike/refill";
        var restOperation = new RefillAirStrikesOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<EventArgs> RefillReanimations()
    {
        Logger.Log(string.Format("Create refill reanimations operation, target. "));

        string resourceUrl = Game.ServerUrl + "/api/battles/resurrections/refill";
        var restOperation = new RefillReanimationsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<EventArgs> RefillHealings()
    {
        Logger.Log(string.Format("Create refill healings operation, target. "));

        string resourceUrl = Game.ServerUrl + "/api/battles/healings/refill";
        var restOperation = new RefillHealingsOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }
}
