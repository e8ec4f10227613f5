using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;
using Newtonsoft.Json;
using System;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the initiate vip campaign mission operation.
/// </summary>
public sealed class InitiateVipCampaignMissionOperation : AuthorizedOperation<BattlePreparingStateEventArgs> {
  /// <summary>
  /// Inits a new instance of the <see cref="InitiateVipCampaignMissionOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  public InitiateVipCampaignMissionOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url)
    : base(webClient, operationsFailureHandler, url) {
    // Sent as a POST. A success reply puts the battle into its preparing state.
    RestRequestType = Post;
  }

  /// <summary>
  /// Occurs when the server responds with an error.
  /// </summary>
  public event Action InitiateBattleError;

  /// <inheritdoc />
  protected override Type GetResponseOkObjectType() {
    // This must match the cast in GetSucceededArgs.
    return typeof(ResponseOk<BattlePreparingStateDTO>);
  }

  /// <inheritdoc />
  protected override BattlePreparingStateEventArgs GetSucceededArgs(ResponseOk responseOk) {
    BattlePreparingStateDTO responseDto = ((ResponseOk<BattlePreparingStateDTO>) responseOk).Content;

    Logger.Log("Process Initiate VIP Campaign Mission operation response.", "NETWORKING", 2);

    // The whole DTO is mapped, so every battle preparation field comes from this single reply.
    return new BattlePreparingStateEventArgs(EntitiesDtoMapper.ToEntity(responseDto));
  }

  /// <inheritdoc />
  protected override void ProcessResponseError(ResponseErrorHandleResult errorHandleResult) {
    // Listeners are notified before the base error handling runs, so the battle UI can react
    // before the failure handler does.
    OnInitiateBattleError();
    base.ProcessResponseError(errorHandleResult);
  }

  private void OnInitiateBattleError() {
    // The handler is copied to a local first, so an unsubscribe between the null check and the
    // call cannot raise a null reference.
    Action handler = InitiateBattleError;
    if (handler != null)
      handler();
  }
}
