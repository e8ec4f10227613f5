/*
 * Creates the requests for the player's base: upgrading a room improvement and cleaning the strong
 * box. Room unlocking is part of the interface but has no request of its own and throws when
 * called. The other methods build URLs from the current server address and return the matching
 * operation.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.Operations.Army;
using Dranera.PocketTroopers.Communication.Operations.MilitaryBase;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public class MilitaryBaseComponent : RestComponent, IMilitaryBaseComponent
{
    public MilitaryBaseComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    private Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<ImprovementUpgradeSucceededEventArgs> UpgradeRoomImprovement(RoomImprovementName improvementName)
    {
        Logger.Log(string.Format("Create UPGRADE ROOM IMPROVEMENT operation. Improvement ID: {0}", improvementName));
        string resourceUrl = Game.ServerUrl + "/api/players/improvements/{0}/upgrade";
        // The improvement name is sent as its integer value, while the log line above prints the
        // name, so the log and the URL show different forms of the same value.
        resourceUrl = string.Format(resourceUrl, (int)improvementName);
        return new ImprovementUpgradeOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
    }

    public IAsyncOperation<CleanStrongBoxEventArgs> CleanStrongBox()
    {
        Logger.Log(string.Format("Create CLEAN STRONG BOX operation."));

        string resourceUrl = Game.ServerUrl + "/api/players/strongbox/clean";
        var restOperation = new CleanStrongBoxOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    /// <summary>
    /// Rooms are not unlocked by a request of their own; they open with their improvements.
    /// </summary>
    public IAsyncOperation<RoomUnlockedEventArgs> UnlockRoom(RoomName roomName)
    {
        // Throws at the call itself rather than through a returned operation, so callers must not
        // reach this path.
        throw new System.NotSupportedException();
    }
}
