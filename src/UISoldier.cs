/*
 * Ends forward movement in the steady pose and backward movement in idle.
 */
using UnityEngine;

public sealed class UISoldier : AnimatedSoldier
{
    protected override void StopMoving(bool isForward)
    {
        if (isForward)
        {
            StartSteady();
        }
        else
        {
            StartIdle();
        }
    }
}
