/*
 * Creates the requests for chests: supplying chests from a provider and opening a chest of a given
 * quality. Each logs, builds a URL from the current server address and returns the matching
 * operation, using the REST client and failure handler the base component holds.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.Operations.Chests;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public class ChestComponent : RestComponent, IChestComponent
{
    public ChestComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    private Game Game { get { return GameContext.Game; } }
    
    public IAsyncOperation<ChestSuppliedEventArgs> SupplyChests(string chestProviderId)
    {
        Logger.Log(string.Format("Create SUPPLY CHEST operation with ID:{0}", chestProviderId));
        var resourceUrl = Game.ServerUrl + "/api/chests/supply/{0}";
        // The provider id goes into the path as given, e.g. "p1" gives ServerUrl +
        // "/api/chests/supply/p1".
        resourceUrl = string.Format(resourceUrl, chestProviderId);
        var restOperation = new SupplyChestOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<CollectRewardOperationEventArgs> OpenChest(ChestQuality chestQuality)
    {
        Logger.Log(string.Format("Create OPEN Chest operation. Opens chest with quality {0}.", chestQuality));

        var resourceUrl = Game.ServerUrl + "/api/chests/open/{0}";
        // The enum is cast to int so the path carries its numeric value; without the cast
        // string.Format would write the member's name instead.
        resourceUrl = string.Format(resourceUrl, (int)chestQuality);
        var restOperation = new OpenChestOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }
}
