using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;

/// <summary>
/// Represents the base skill operation.
/// </summary>
public abstract class SkillOperation : AuthorizedOperation<SkillOperationEventArgs> {
  /// <summary>
  /// Inits a new instance of the <see cref="SkillOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  protected SkillOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
  }

  /// <inheritdoc />
  protected override Type GetResponseOkObjectType() {
    // This is shared by every skill subclass, so all their endpoints must return this slot reply
    // shape.
    return typeof(ResponseOk<SkillSlotOperationDTO>);
  }

  /// <inheritdoc />
  protected override SkillOperationEventArgs GetSucceededArgs(ResponseOk responseOk) {
    // The cast relies on GetResponseOkObjectType having produced this exact generic type.
    SkillSlotOperationDTO responseDto = ((ResponseOk<SkillSlotOperationDTO>) responseOk).Content;
    SkillSlot slot = EntitiesDtoMapper.ToEntity(responseDto.Slot);
    int skillPoints = responseDto.SkillPoints;
    Money balance = responseDto.Balance;

    // GetType() logs the concrete subclass, so one message covers buy, sell, repair and level up.
    Logger.Log($"Process {GetType()} operation response. Slot index: {slot.Index}, SkillPoints: {skillPoints}.", "NETWORKING", 2);

    return new SkillOperationEventArgs(slot, balance, skillPoints);
  }
}
