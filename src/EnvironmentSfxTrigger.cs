/*
 * Plays its serialized environment sound at its own position, on start when playOnStart is set or
 * whenever PlaySFX is called.
 */
using UnityEngine;

public class EnvironmentSfxTrigger : MonoBehaviour {
    [SerializeField]
    private AudioKeys.EnvironmentSfx sfxKey;
    [SerializeField]
    private bool playOnStart;

    private void Start() {
        if (playOnStart) {
            PlaySFX();
        }
    }

    public void PlaySFX() {
        PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(sfxKey, transform);
    }

    public void PlaySFXWithKey(string key) {
        // Enum.Parse here is case-sensitive and throws for a name that is not a member, so the
        // string must match an EnvironmentSfx name exactly.
        AudioKeys.EnvironmentSfx eKey = (AudioKeys.EnvironmentSfx)System.Enum.Parse(typeof(AudioKeys.EnvironmentSfx), key);
        PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(eKey, transform);
    }
}
