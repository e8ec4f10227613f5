/*
 * Sends an authorized PUT request and converts the success payload into event args with the
 * updated soldier, money balance, skill points and the army's free training reset count.
 * GetSucceededArgs casts the response that the base class deserialized using the type from
 * GetResponseOkObjectType, so both must name the same DTO.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the reset soldier training operation.
/// </summary>
public sealed class ResetSoldierTrainingOperation : AuthorizedOperation<ResetTrainingsOperationEventArgs> {
  /// <summary>
  /// Inits a new instance of the <see cref="ResetSoldierTrainingOperation"/> class.
  /// </summary>
  public ResetSoldierTrainingOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    RestRequestType = Put;
  }

  /// <inheritdoc />
  protected override Type GetResponseOkObjectType() {
    return typeof(ResponseOk<ResetTrainingsResponseDTO>);
  }

  /// <inheritdoc />
  protected override ResetTrainingsOperationEventArgs GetSucceededArgs(ResponseOk responseOk) {
    ResetTrainingsResponseDTO responseDto = ((ResponseOk<ResetTrainingsResponseDTO>) responseOk).Content;
    SoldierData soldier = EntitiesDtoMapper.ToEntity(responseDto.Soldier);
    Money balance = responseDto.Balance;
    int skillPoints = responseDto.SkillPoints;
    int armyFreeResetsCount = responseDto.ArmyFreeTrainingResetsCount;

    // The soldier id is read from the mapped entity, not the DTO.
    Logger.Log($"Process RESET SOLDIER TRAINING operation response. Soldier {soldier.Id}", "NETWORKING", 2);

    return new ResetTrainingsOperationEventArgs(soldier, balance, skillPoints, armyFreeResetsCount);
  }
}
