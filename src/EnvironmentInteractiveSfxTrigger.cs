/*
 * Plays the inherited environment sound each time the required tap component raises its Tap event.
 */
using UnityEngine;

[RequireComponent(typeof(TapInteractiveObject))]
public sealed class EnvironmentInteractiveSfxTrigger : EnvironmentSfxTrigger {
    private void Start() {
        var controller = GetComponent<TapInteractiveObject>();
        controller.Tap += Controller_Tap;
    }

    private void Controller_Tap(ObjectInteractionEventArgs e) {
        PlaySFX();
    }
}
