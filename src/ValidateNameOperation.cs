/*
 * Posts a player name for validation and hands back the server's ValidateNameResult unchanged as
 * the event args.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

public sealed class ValidateNameOperation : AuthorizedOperation<ValidateNameResult>
{
    private readonly string requestBody;

    public ValidateNameOperation(
        IRestClient webClient,
        IPocketTroopsOperationsFailureHandler operationsFailureHandler,
        string url,
        string name)
        : base(webClient, operationsFailureHandler, url)
    {
        RestRequestType = RequestType.Post;
        // The name is serialized once at construction, so Body returns the same string on every
        // read; the name alone forms the whole body, with no DTO around it.
        requestBody = Serializer.Serialize(name);
    }

    public override string Body => requestBody;

    protected override System.Type GetResponseOkObjectType()
    {
        return typeof(ResponseOk<ValidateNameResult>);
    }

    protected override ValidateNameResult GetSucceededArgs(ResponseOk responseOk)
    {
        var response = (ResponseOk<ValidateNameResult>)responseOk;
        var validationResult = response.Content;

        // The logged name is the one returned by the server.
        Logger.Log($"Process VALIDATE NAME operation response. Result name: {validationResult.ResultName}.", "NETWORKING");
        return validationResult;
    }
}
