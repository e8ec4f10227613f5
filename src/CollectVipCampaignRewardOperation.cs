/*
 * Sends an authorized PUT request and turns the server's success payload into event args carrying
 * balance, skill points, rewards, the rebuilt arsenal, VIP subscription data and temporary skills.
 * The constructor registers a JSON converter on the base serializer before any response is read.
 * GetResponseOkObjectType tells the base class which generic response type to deserialize into,
 * and GetSucceededArgs casts to that same type, so the two must stay in step.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the collect vip campaign reward operation.
/// </summary>
public class CollectVipCampaignRewardOperation : AuthorizedOperation<CollectRewardOperationEventArgs> {
  /// <summary>
  /// Inits a new instance of the <see cref="CollectVipCampaignRewardOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public CollectVipCampaignRewardOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // The cast requires the base Serializer to be a JSONSerializer; any other serializer makes the
    // constructor throw InvalidCastException.
    JSONSerializer serializer = (JSONSerializer) Serializer;
    serializer.Settings.Converters.Add(new ActionLogParametersConverter());

    RestRequestType = Put;
  }

  /// <inheritdoc />
  protected override Type GetResponseOkObjectType() {
    return typeof(ResponseOk<CollectRewardOperationDTO>);
  }

  /// <inheritdoc />
  protected override CollectRewardOperationEventArgs GetSucceededArgs(ResponseOk responseOk) {
    // This cast only succeeds because GetResponseOkObjectType named the same DTO type.
    CollectRewardOperationDTO responseDto = ((ResponseOk<CollectRewardOperationDTO>) responseOk).Content;
    ArsenalData arsenal = EntitiesDtoMapper.ToEntity(responseDto.Arsenal);
    // Temporary skills are read from inside the arsenal DTO, so a null Arsenal throws
    // NullReferenceException here.
    IEnumerable<TemporaryItem<Skill>> temporarySkills = EntitiesDtoMapper.ToEntity((responseDto.Arsenal.TemporarySkills));
    VipSubscriptionData subscription = EntitiesDtoMapper.ToEntity(responseDto.VipSubscription);

    Logger.Log("Process collect vip campaign stage reward operation response.", "NETWORKING", 2);

    return new CollectRewardOperationEventArgs(responseDto.Balance, responseDto.SkillPoints, responseDto.Rewards, arsenal, subscription, temporarySkills);
  }
}
