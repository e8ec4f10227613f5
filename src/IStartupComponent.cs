/*
 * Requests the server URL asynchronously, given the client version and device id.
 */
using Dranera.Unity.Common.Core;

public interface IStartupComponent
{
    IAsyncOperation<ServerUrlEventArgs> GetServerUrl(string version, string deviceId);
}
