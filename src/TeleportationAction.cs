using System.Collections;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Simulation;
using UnityEngine;

/// <summary>
/// A soldier teleports: it vanishes from its cell and appears in the cell of the log, turned
/// toward the given point.
/// </summary>
public sealed class TeleportationAction : BattleAction
{
    private readonly Position targetPosition;
    private readonly Vector3 positionOffset;
    private readonly Vector3 lookAtPoint;

    /// <param name="executorIdentity">The soldier that teleports.</param>
    /// <param name="grid">The battlefield.</param>
    /// <param name="actionName">The action of the log.</param>
    /// <param name="targetPosition">The cell the soldier appears in.</param>
    /// <param name="positionOffset">Offset from the cell's centre of the place the soldier appears at.</param>
    /// <param name="lookAtPoint">The point the soldier faces once it has appeared.</param>
    public TeleportationAction(
        SoldierIdentity executorIdentity,
        Grid grid,
        ActionName actionName,
        Position targetPosition,
        Vector3 positionOffset,
        Vector3 lookAtPoint)
        : base(executorIdentity, grid, actionName)
    {
        this.targetPosition = targetPosition;
        this.positionOffset = positionOffset;
        this.lookAtPoint = lookAtPoint;
        DebugInfo = string.Format("{0} to {1}", DebugInfo, targetPosition);
    }

    protected override IEnumerator ExecuteCoroutine()
    {
        BattleSoldierView executor = Executor;
        IAnimLibrary animLibrary = executor.AnimLibrary;
        if (animLibrary != null)
        {
            animLibrary.TeleportationOut();
            yield return WaitForAnimation(executor);
        }

        if (executor.Avatar != null)
        {
            executor.Avatar.SetVisible(false);
        }

        executor.PositionOnGrid = targetPosition;
        executor.transform.position = Grid.GetCellPosition(targetPosition) + positionOffset;
        Face(executor, lookAtPoint);

        if (executor.Avatar != null)
        {
            executor.Avatar.SetVisible(true);
        }

        if (animLibrary != null)
        {
            animLibrary.TeleportationIn();
            yield return WaitForAnimation(executor);
        }

        Finish();
    }
}
