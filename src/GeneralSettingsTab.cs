/*
 * Settings tab with music and sound toggles backed by sliders. Awake copies the audio controller's
 * current flags into the sliders as 1 or 0, and each onChange handler writes the slider back as a
 * boolean, where any value above 0.5 counts as on.
 */
using UnityEngine;

public sealed class GeneralSettingsTab : SettingsTab
{
    [SerializeField]
    private UISlider musicCheckbox;

    [SerializeField]
    private UISlider soundCheckbox;

    protected override void Awake()
    {
        base.Awake();
        soundCheckbox.value = PersistentGenericSingleton<AudioController>.Instance.SoundEnabled ? 1f : 0f;
        musicCheckbox.value = PersistentGenericSingleton<AudioController>.Instance.MusicEnabled ? 1f : 0f;

        // Handlers are added after the initial values are set, so loading the current state does
        // not run them.
        EventDelegate.Add(soundCheckbox.onChange, SoundStateChanged);
        EventDelegate.Add(musicCheckbox.onChange, MusicStateChanged);
    }

    public override void InitializeView()
    {
    }

    private void MusicStateChanged()
    {
        PersistentGenericSingleton<AudioController>.Instance.MusicEnabled = musicCheckbox.value > 0.5f;

        // An analytics event is sent the first time music is switched off. The PlayerPrefs flag
        // stops it from being logged again on later toggles or sessions.
        if (musicCheckbox.value < 0.5f && PlayerPrefs.GetInt("LogMusicOffLogged", 0) == 0)
        {
            AnalyticLogger.LogMusicOff();
            PlayerPrefs.SetInt("LogMusicOffLogged", 1);
        }
    }

    private void SoundStateChanged()
    {
        PersistentGenericSingleton<AudioController>.Instance.SoundEnabled = soundCheckbox.value > 0.5f;

        if (soundCheckbox.value < 0.5f && PlayerPrefs.GetInt("LogSoundFxLogged", 0) == 0)
        {
            AnalyticLogger.LogSoundFxOff();
            PlayerPrefs.SetInt("LogSoundFxLogged", 1);
        }
    }
}
