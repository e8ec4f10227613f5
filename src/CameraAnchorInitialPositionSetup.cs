/*
 * Base for strategies that map a desired pivot to the closest pivot an anchor's camera can
 * actually take.
 */
using UnityEngine;

public abstract class CameraAnchorInitialPositionSetup : MonoBehaviour
{
    public abstract PivotInfo GetClosestPivot(PivotInfo desiredPivot);
}
