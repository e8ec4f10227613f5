using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the train soldier operation.
/// </summary>
public sealed class TrainSoldierOperation : AuthorizedOperation<SoldierOperationEventArgs> {
    /// <summary>
    /// This maps each parameter to the points to spend on it, and is serialized as it is to form
    /// the request body.
    /// </summary>
    private readonly IDictionary<BaseParameter, int> distribution;

  /// <summary>
  /// Inits a new instance of the <see cref="TrainSoldierOperation"/> class.
  /// </summary>
  /// <param name="distribution">The soldier distribution.</param>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public TrainSoldierOperation(IDictionary<BaseParameter, int> distribution, IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    this.distribution = distribution;
    RestRequestType = Put;
  }

  /// <inheritdoc />
  public override string Body { get { return Serializer.Serialize(distribution); } }

  /// <inheritdoc />
  protected override Type GetResponseOkObjectType() {
    // This is the same reply shape as SoldierOperation, but the class derives from
    // AuthorizedOperation directly so it can supply a body.
    return typeof(ResponseOk<SoldierOperationDTO>);
  }

  /// <inheritdoc />
  protected override SoldierOperationEventArgs GetSucceededArgs(ResponseOk responseOk) {
    // The cast relies on GetResponseOkObjectType returning this exact generic type.
    SoldierOperationDTO responseDto = ((ResponseOk<SoldierOperationDTO>) responseOk).Content;
    SoldierData soldier = EntitiesDtoMapper.ToEntity(responseDto.Soldier);
    Money balance = responseDto.Balance;
    int skillPoints = responseDto.SkillPoints;

    Logger.Log($"Process Soldier Train Operation response. Soldier {soldier.Id}", "NETWORKING", 2);

    return new SoldierOperationEventArgs(soldier, balance, skillPoints);
  }
}
