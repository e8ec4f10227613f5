using System;
using UnityEngine;

/// <summary>
/// Data of a touch on an interactive object of the scene.
/// </summary>
public sealed class ObjectInteractionEventArgs : EventArgs
{
    /// <summary>
    /// Initializes the data of a touch.
    /// </summary>
    /// <param name="screenPosition">The point of the screen that was touched.</param>
    /// <param name="interactionPoint">The point of the object, in the world, that was touched.</param>
    public ObjectInteractionEventArgs(Vector2 screenPosition, Vector3 interactionPoint)
    {
        this.ScreenPosition = screenPosition;
        this.InteractionPoint = interactionPoint;
    }

    /// <summary>
    /// Gets the point of the screen that was touched.
    /// </summary>
    public Vector2 ScreenPosition { get; private set; }

    /// <summary>
    /// Gets the point of the object, in the world, that was touched.
    /// </summary>
    public Vector3 InteractionPoint { get; private set; }
}
