/*
 * Posts an array of soldier indices as the request body and expects a plain ResponseOk with no
 * content. Success returns EventArgs.Empty without a log line.
 */
using System;

using Dranera.PocketTroopers.Communication;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine.Assertions;

public class SynchronizeSoldiersIndicesOperation : AuthorizedOperation<EventArgs>
{
    /// <summary>
    /// Holds the caller's array reference, not a copy. Changes made to the array before Body is
    /// read therefore appear in the request.
    /// </summary>
    private readonly int[] indices;

	public SynchronizeSoldiersIndicesOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, string url, int[] indices) : base(webClient, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Post;
		this.indices = indices;
	}

	public override string Body
	{
		get
		{
			return Serializer.Serialize(indices);
		}
	}

	protected override Type GetResponseOkObjectType()
	{
		// The untyped ResponseOk is enough because GetSucceededArgs reads nothing from the reply.
		return typeof(ResponseOk);
	}

	protected override EventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		return EventArgs.Empty;
	}
}
