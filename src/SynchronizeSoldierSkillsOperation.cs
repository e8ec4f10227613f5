using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;
using static Dranera.Unity.Common.Networking.Rest.RequestType;

/// <summary>
/// Implements the syncronize soldier skills operation.
/// </summary>
public sealed class SynchronizeSoldierSkillsOperation : AuthorizedOperation<EventArgs> {
  /// <summary>
  /// These sequences are enumerated only when Body is read, so a later change to the source
  /// collections shows up in the request.
  /// </summary>
  private readonly IEnumerable<SkillSlot> soldierSkills;
  private readonly IEnumerable<SkillSlot> arsenalSkills;

  /// <summary>
  /// Inits a new instance of the <see cref="SynchronizeSoldierSkillsOperation"/> class.
  /// </summary>
  /// <param name="webClient">The Web client.</param>
  /// <param name="operationsFailureHandler">The operations failure handler.</param>
  /// <param name="url">The Web client url.</param>
  /// <param name="soldierSkills">The actual soldier skills.</param>
  /// <param name="arsenalSkills">The player arsenal skills.</param>
  public SynchronizeSoldierSkillsOperation(
      IRestClient webClient,
      IPocketTroopsOperationsFailureHandler operationsFailureHandler,
      string url,
      IEnumerable<SkillSlot> soldierSkills,
      IEnumerable<SkillSlot> arsenalSkills)
    : base(webClient, operationsFailureHandler, url) {
    this.soldierSkills = soldierSkills;
    this.arsenalSkills = arsenalSkills;
    RestRequestType = Post;
  }

  /// <inheritdoc />
  public override string Body {
    get {
      // The soldier slots come first, then the arsenal slots. Empty slots are dropped, so if both
      // lists hold only empty slots an empty list is sent.
      IEnumerable<SkillSlot> filteredSlots = soldierSkills.Concat(arsenalSkills).Where(slot => !slot.IsEmpty);
      return Serializer.Serialize(EntitiesDtoMapper.ToDTOs(filteredSlots));
    }
  }

  /// <inheritdoc />
  protected override EventArgs GetSucceededArgs(ResponseOk responseOk) {
    // The server reply is ignored. Success means only that the server accepted the skill layout.
    return EventArgs.Empty;
  }
}
