/*
 * Reports whether game initialization has run, and starts it.
 */
using Dranera.PocketTroopers.Common;

public interface IGameInitComponent
{
    bool IsInitialized{ get; }

    void Initialize();
}
