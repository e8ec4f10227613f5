/*
 * Plays an optional UI sound when pressed and another when released; a key of None, or its alias
 * NoSound, leaves that edge silent.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour {
    public AudioKeys.UISfx mouseDownSound;
    public AudioKeys.UISfx mouseUpSound;

    protected void OnPress(bool isDown) {
        if (isDown) {
            if (mouseDownSound != AudioKeys.UISfx.None) {
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(mouseDownSound);
            }
        } else {
            if (mouseUpSound != AudioKeys.UISfx.None) {
                PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(mouseUpSound);
            }
        }
    }
}
