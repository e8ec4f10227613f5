using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;

public interface IMilitaryBaseComponent
{
    /// <summary>
    /// Improvements upgrade by improvement name.
    /// </summary>
    IAsyncOperation<ImprovementUpgradeSucceededEventArgs> UpgradeRoomImprovement(RoomImprovementName improvementName);

    IAsyncOperation<CleanStrongBoxEventArgs> CleanStrongBox();
}
