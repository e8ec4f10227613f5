/*
 * Sends a PUT that carries the new name. It turns the server's rename result into event args
 * holding the updated balance, skill points and the name the server returned.
 */
using System;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

public sealed class ChangeNameOperation : AuthorizedOperation<PlayerNameChangedEventArgs>
{
    private readonly string requestBody;

    public ChangeNameOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url, string name)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Put;
        // The name is serialized once, here, so every read of Body returns the same string.
        requestBody = Serializer.Serialize(name);
    }

    public override string Body
    {
        get { return requestBody; }
    }

    protected override Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<RenameResponseDTO>);
    }

    protected override PlayerNameChangedEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        // This cast must match the type named by GetResponseOkObjectType; if the two differ, it
        // throws InvalidCastException.
        RenameResponseDTO dto = ((ResponseOk<RenameResponseDTO>)responseOk).Content;
        Logger.Log(string.Format("Process CHANGE NAME operation response. Result name: {0}.", dto.ChangedName), "NETWORKING");
        return new PlayerNameChangedEventArgs(dto.Balance, dto.SkillPoints, dto.ChangedName);
    }
}
