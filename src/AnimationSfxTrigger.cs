/*
 * Lets one object play sound effects by string key from up to five attachment points: each public
 * method pairs the key with one serialized source transform and passes both to the shared audio
 * controller.
 */
using UnityEngine;

public class AnimationSfxTrigger : MonoBehaviour {
    [SerializeField]
    private Transform source1;
    [SerializeField]
    private Transform source2;
    [SerializeField]
    private Transform source3;
    [SerializeField]
    private Transform source4;
    [SerializeField]
    private Transform source5;

    public void PlaySFXWithKey1(string key) {
        PlaySfx(key, source1);
    }

    public void PlaySFXWithKey2(string key) {
        PlaySfx(key, source2);
    }

    public void PlaySFXWithKey3(string key) {
        PlaySfx(key, source3);
    }

    public void PlaySFXWithKey4(string key) {
        PlaySfx(key, source4);
    }

    public void PlaySFXWithKey5(string key) {
        PlaySfx(key, source5);
    }

    /// <summary>
    /// An unassigned source falls back to the overload without a transform; Unity's overloaded null
    /// check also treats a destroyed Transform as null.
    /// </summary>
    private void PlaySfx(string key, Transform source) {
        if (source != null) {
            PersistentGenericSingleton<AudioController>.Instance.PlaySfx(key, source);
        } else {
            PersistentGenericSingleton<AudioController>.Instance.PlaySfx(key);
        }
    }
}
