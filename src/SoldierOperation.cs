using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

/// <summary>
/// Represent the base class for all soldier operations.
/// </summary>
public abstract class SoldierOperation : AuthorizedOperation<SoldierOperationEventArgs> {
  /// <summary>
  /// Inits a new instance of the <see cref="SoldierOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  protected SoldierOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
  }

  /// <inheritdoc />
  protected override Type GetResponseOkObjectType() {
    // This is shared by every soldier subclass, so their endpoints must all return this soldier
    // reply shape.
    return typeof(ResponseOk<SoldierOperationDTO>);
  }

  /// <inheritdoc />
  protected override SoldierOperationEventArgs GetSucceededArgs(ResponseOk responseOk) {
    // The cast relies on GetResponseOkObjectType having produced this exact generic type.
    SoldierOperationDTO responseDto = ((ResponseOk<SoldierOperationDTO>) responseOk).Content;
    SoldierData soldier = EntitiesDtoMapper.ToEntity(responseDto.Soldier);
    Money balance = responseDto.Balance;
    int skillPoints = responseDto.SkillPoints;

    // GetType() names the concrete subclass in the log, so the healing and training operations can
    // be told apart.
    Logger.Log($"Process {GetType()} Operation response. Soldier {soldier.Id}", "NETWORKING", 2);

    return new SoldierOperationEventArgs(soldier, balance, skillPoints);
  }
}
