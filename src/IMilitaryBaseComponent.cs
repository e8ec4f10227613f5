/*
 * Asynchronous military base operations: unlocking a room by name, upgrading a room improvement,
 * and cleaning the strong box.
 */
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;

public interface IMilitaryBaseComponent
{
    IAsyncOperation<RoomUnlockedEventArgs> UnlockRoom(RoomName roomName);

    IAsyncOperation<ImprovementUpgradeSucceededEventArgs> UpgradeRoomImprovement(RoomImprovementName improvementName);

    IAsyncOperation<CleanStrongBoxEventArgs> CleanStrongBox();
}
