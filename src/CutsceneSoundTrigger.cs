/*
 * Asks the shared audio controller, if one exists, to start a cutscene background sound after the
 * serialized delay when the object starts.
 */
using UnityEngine;

public class CutsceneSoundTrigger : MonoBehaviour {
    [SerializeField]
    private AudioKeys.Cutscenes soundToTrigger;
    [SerializeField]
    private float delay;

    private void Start() {
        if (PersistentGenericSingleton<AudioController>.Instance != null) {
            PersistentGenericSingleton<AudioController>.Instance.PlayCutsceneBackground(soundToTrigger, delay);
        }
    }
}
