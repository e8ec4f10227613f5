/*
 * Creates the requests for the recruitment field: recruiting one soldier by index, generating a
 * new set of rookies and synchronizing the existing set. Each builds a URL from the current server
 * address and returns the matching operation with the shared REST client and failure handler.
 */
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Communication.Operations.Army;
using Dranera.PocketTroopers.Communication.Operations.RecruitmentField;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking.Rest;

public sealed class RecruitmentFieldComponent : RestComponent, IRecruitmentFieldComponent
{
    public RecruitmentFieldComponent(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler)
        : base(webClient, operationsFailureHandler)
    {
    }

    private IPocketTroopsOperationsFailureHandler PocketTroopsOperationsFailureHandler
    {
        get { return (IPocketTroopsOperationsFailureHandler)OperationsFailureHandler; }
    }

    private Game Game { get { return GameContext.Game; } }

    public IAsyncOperation<SoldierOperationEventArgs> RecruitSoldier(int index)
    {
        Logger.Log(string.Format("Create CREATE SOLDIER operation. Soldier class: {0}", index));

        string resourceUrl = Game.ServerUrl + "/api/army/recruit/{0}";
        // The index is written into the path as a decimal number, e.g. index 2 gives ServerUrl +
        // "/api/army/recruit/2"; nothing here checks its range, so any int, including a negative
        // one, reaches the request.
        resourceUrl = string.Format(resourceUrl, index);
        var restOperation = new RecruitSoldierOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<RecruitmentFieldEventArgs> GenerateRookies()
    {
        Logger.Log("Create Generate Rookies operation.");

        // Generating and synchronizing rookies use fixed player paths and take no arguments.
        string resourceUrl = Game.ServerUrl + "/api/players/rookies/generate";
        var restOperation = new GenerateRookiesOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }

    public IAsyncOperation<RecruitmentFieldEventArgs> SynchronizeRookies()
    {
        Logger.Log("Create Synchronize Rookies operation.");

        string resourceUrl = Game.ServerUrl + "/api/players/rookies/synchronize";
        var restOperation = new SynchronizeRookiesOperation(WebClient, PocketTroopsOperationsFailureHandler, resourceUrl);
        return restOperation;
    }
}
