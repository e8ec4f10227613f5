using System;
using UnityEngine;

/// <summary>
/// Sits on a soldier's avatar and tells when the teleportation-in animation reaches the moment
/// the soldier appears; the animation calls <see cref="OnTeleportationIn"/> at that frame.
/// </summary>
public sealed class TeleportationInListener : MonoBehaviour
{
    /// <summary>
    /// Raised when the soldier appears at the end of a teleportation.
    /// </summary>
    public event Action TeleportedIn;

    /// <summary>
    /// Called by the teleportation-in animation when the soldier appears.
    /// </summary>
    public void OnTeleportationIn()
    {
        var handler = TeleportedIn;
        if (handler != null)
        {
            handler();
        }
    }
}
