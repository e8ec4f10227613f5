/*
 * A GET request that loads a past battle for replay and maps it to BattleData. The converter is
 * registered so that action-log parameters in the response are read as Dictionary<LogKey, object>.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class ReplayBattleOperation : AuthorizedOperation<BattleData>
{
    public ReplayBattleOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
        : base(webClient, operationsFailureHandler, url)
    {
        // The cast throws InvalidCastException unless the base class's Serializer is a
        // JSONSerializer. The converter must be added before the response is deserialized.
        var jsonSerializer = (JSONSerializer)Serializer;
        jsonSerializer.Settings.Converters.Add(new ActionLogParametersConverter());
        RestRequestType = RequestType.Get;
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<PlayerBattleDTO>);
    }

    protected override BattleData GetSucceededArgs(ResponseOk responseOk)
    {
        var playerBattleDto = ((ResponseOk<PlayerBattleDTO>)responseOk).Content;
        // The DTO is converted to BattleData in one step, and the log line below reads the
        // converted fields.
        BattleData battleData = EntitiesDtoMapper.ToBattleData(playerBattleDto);
        Logger.Log(string.Format("Process REPLAY BATTLE operation response. PlayerName: {0}; OpponentName: {1}; BattleResult: {2}.", battleData.PlayerArmyName, battleData.OpponentArmyName, battleData.BattleResult), LogTags.NETWORKING);
        return battleData;
    }
}
