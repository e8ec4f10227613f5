/*
 * Plays the scene's battle intro on Channel2 at start, then, after delayBeforeMainMusic seconds of
 * real time, starts the scene's main music on Channel1 exactly once.
 */
using UnityEngine;

public class BattleIntroSoundTrigger : MonoBehaviour {
    [SerializeField]
    private float delayBeforeMainMusic = 3f;

    private float startTime;
    private bool fired;

    private Scene LoadedScene {
        get {
            return PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene;
        }
    }

    private AudioController AudioController {
        get {
            return PersistentGenericSingleton<AudioController>.Instance;
        }
    }

    private void Start() {
        AudioController.PlayMusic(AudioKeys.GetBattleIntroByScene(LoadedScene), AudioController.Channels.Channel2);
        // Real time is not affected by Time.timeScale, so slowing or pausing the game does not
        // delay the switch.
        startTime = Time.realtimeSinceStartup;
    }

    private void Update() {
        if (!fired && IsTimeToFire()) {
            fired = true;
            PlayMusic();
        }
    }

    private bool IsTimeToFire() {
        // The comparison is strict: with the default of 3, the switch happens on the first frame
        // more than 3 seconds after Start.
        return Time.realtimeSinceStartup - startTime > delayBeforeMainMusic;
    }

    private void PlayMusic() {
        AudioController.PlayMusic(AudioKeys.GetMusicKeyByScene(PersistentGenericSingleton<SceneLoadingController>.Instance.LoadedScene), AudioController.Channels.Channel1);
    }
}
