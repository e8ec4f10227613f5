/*
 * Repeatedly plays one environment sound at the object's position, waiting a fresh random interval
 * between minPeriod and maxPeriod seconds of scaled game time before each play.
 */
using UnityEngine;

public class EnvironmentPeriodicalSfxTrigger : MonoBehaviour {
    [SerializeField]
    private AudioKeys.EnvironmentSfx sfxKey;
    [SerializeField]
    private float minPeriod = 2f;
    [SerializeField]
    private float maxPeriod = 20f;
    [SerializeField]
    private bool isActive = true;

    private float lastTimeTriggered = 0f;
    private float nextRandomDelta = 0f;

    public bool IsActive {
        get {
            return isActive;
        }
        set {
            isActive = value;
        }
    }

    private void Start() {
        lastTimeTriggered = Time.time;
        // The first play also waits a random interval, not a fixed one.
        nextRandomDelta = Random.Range(minPeriod, maxPeriod);
    }

    private void Update() {
        // The timer keeps running while inactive, so turning the component back on after a long
        // pause plays on the next frame. Example: a last play at 10 with a delta of 5.3 fires once
        // Time.time passes 15.3.
        if (isActive && Time.time - lastTimeTriggered > nextRandomDelta) {
            lastTimeTriggered = Time.time;
            nextRandomDelta = Random.Range(minPeriod, maxPeriod);
            PersistentGenericSingleton<AudioController>.Instance.PlayEnvironmentSfx(sfxKey, transform);
        }
    }
}
