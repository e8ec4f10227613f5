/*
 * Toggles interaction and overlay on an object and sets the camera used for interaction.
 */
using UnityEngine;

public interface IInteractiveObjectAdjustment
{
    bool IsInteractive { get; set; }

    bool IsEnabledOverlay { get; set; }

    void SetInteractionCamera(Camera interactionCamera);
}
