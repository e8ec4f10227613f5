using System;
using UnityEngine;

/// <summary>
/// Object of the scene that the player taps, such as a soldier slot or a room's door.
/// </summary>
public class TapInteractiveObject : InteractiveObject
{
    /// <summary>
    /// Raised when the interactive object is tapped.
    /// </summary>
    public event Action<ObjectInteractionEventArgs> Tap;

    internal override void HandleTap(ObjectInteractionEventArgs e)
    {
        if (!this.IsInteractive)
        {
            return;
        }

        Action<ObjectInteractionEventArgs> handler = this.Tap;
        if (handler != null)
        {
            handler(e);
        }
    }
}
