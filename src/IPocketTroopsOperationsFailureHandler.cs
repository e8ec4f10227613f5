/*
 * Adds handlers for new-client-version, unauthorized and unknown API errors to the base handler.
 */
using Dranera.Unity.Common.Networking.Rest;

public interface IPocketTroopsOperationsFailureHandler : IBaseOperationsFailureHandler
{
    void HandleNewClientVersionIsAvailable();

    void HandleUnauthorizedError();

    void HandleUnkownApiError();
}
