/*
 * Base for shift sources: the shifter uses the first IsSupported one, calling GetShiftAmount with
 * its bounds.
 */
using UnityEngine;

public abstract class GameObjectShiftProvider : MonoBehaviour
{
    public abstract bool IsSupported { get; }

    public abstract Vector2 GetShiftAmount(Vector2 shiftBounds);

    public virtual void Activate() {}
    public virtual void Deactivate() {}
}
