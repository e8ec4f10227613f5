/*
 * Plays one environment sound chosen in the inspector once, when the object starts, with no
 * position given.
 */
using UnityEngine;

public class AmbientSoundTrigger : MonoBehaviour {
    [SerializeField]
    private AudioKeys.EnvironmentSfx soundToTrigger;

    private void Start() {
        PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(soundToTrigger);
    }
}
