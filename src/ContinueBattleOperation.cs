/*
 * Posts a request to continue a battle and maps the returned player battle DTO into battle data
 * plus the player's profile. The request body lists default target pairs by soldier id. The
 * constructor adds a converter for action log parameters to the JSON serializer before Body can be
 * read. An API error coded OpponentHasBeenChanged raises Failed and then still goes through the
 * base error handling. Other codes go only to the base.
 */
using Dranera.PocketTroopers.Common.Simulation;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

public sealed class ContinueBattleOperation : AuthorizedOperation<BattleLogReceivedEventArgs>
{
	/// <summary>
	/// Raised only for the OpponentHasBeenChanged API error, before the base handles that error.
	/// </summary>
	public event Action Failed;

	/// <summary>
	/// Pairs of soldier identities, kept as given. They are enumerated again on every read of Body,
	/// so the body reflects the source collection at that moment.
	/// </summary>
	private readonly IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> defaultTargets;
	
	public ContinueBattleOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url, IEnumerable<KeyValuePair<SoldierIdentity, SoldierIdentity>> 
		defaultTargets) : base(webClient, operationsFailureHandler, url)
	{
        this.defaultTargets = defaultTargets;

        // The cast assumes the base Serializer is a JSONSerializer. The converter goes into its
        // settings once, per instance of this operation.
        var jsonSerializer = (JSONSerializer)Serializer;
        jsonSerializer.Settings.Converters.Add(new ActionLogParametersConverter());

        RestRequestType = RequestType.Post;
	}

	public override string Body
	{
		get
		{
            // Each pair is reduced to its two Id values. For example, identities with Id 3 and Id
            // 7 become the pair (3, 7). ToList materializes the pairs before serialization.
            ContinueBattleRequestDTO requestDTO = new ContinueBattleRequestDTO
            {
                DefaultTargets = defaultTargets
                    .Select(item => new KeyValuePair<int, int>(item.Key.Id, item.Value.Id))
                    .ToList()
            };

            return Serializer.Serialize(requestDTO);
        }
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<PlayerBattleDTO>);
	}

    protected override void ProcessApiError(ResponseError responseError)
    {
        // There is no default case, so every code falls through to base.ProcessApiError below.
        // OpponentHasBeenChanged simply raises Failed first.
        switch (responseError.Code)
        {
            case ApiErrorCode.OpponentHasBeenChanged:
                OnFailed();
                break;
        }

        base.ProcessApiError(responseError);
    }

    protected override BattleLogReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
		ResponseOk<PlayerBattleDTO> response = (ResponseOk<PlayerBattleDTO>)responseOk;
		PlayerBattleDTO battleDTO = response.Content;

		var battleData = EntitiesDtoMapper.ToBattleData(battleDTO);
        // The profile is mapped from the Player part of the same DTO, so battle and profile come
        // from one reply.
        var userProfileData = EntitiesDtoMapper.ToEntity(battleDTO.Player);
		Logger.Log(string.Format("Process continue battle operation response. PlayerName: {0}; OpponentName: {1}; BattleResult: {2}.", battleData.PlayerArmyName, 
			battleData.OpponentArmyName, battleData.BattleResult), "NETWORKING", LogLevel.Info);

		return new BattleLogReceivedEventArgs(battleData, userProfileData);
	}

	/// <summary>
	/// Checks for subscribers so raising Failed with no handlers does nothing.
	/// </summary>
	private void OnFailed()
	{
		if (Failed != null)
		{
			Failed();
		}
	}
}
