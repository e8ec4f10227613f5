using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sound desk: music on two channels, sound effects by kind, and volume buses. The
/// player's choice of music and sound is kept in PlayerPrefs. What plays is tracked here; turning
/// music or sound off silences the requests until it is turned on again.
/// </summary>
public sealed class AudioController : PersistentGenericSingleton<AudioController>
{
    private const string MusicEnabledKey = "AudioController.MusicEnabled";
    private const string SoundEnabledKey = "AudioController.SoundEnabled";

    /// <summary>
    /// Music channels: the main music plays on the first one, intros and overlays on the second.
    /// </summary>
    public enum Channels
    {
        Channel1,
        Channel2
    }

    private readonly Dictionary<Channels, string> channelsMusic = new Dictionary<Channels, string>();
    private readonly Dictionary<AudioKeys.Bus, float> busesVolume = new Dictionary<AudioKeys.Bus, float>();
    private readonly HashSet<AudioKeys.Bus> mutedBuses = new HashSet<AudioKeys.Bus>();
    private readonly HashSet<AudioKeys.UISfx> playingUISfx = new HashSet<AudioKeys.UISfx>();

    private bool musicEnabled = true;
    private bool soundEnabled = true;

    /// <summary>
    /// Gets or sets a value indicating whether the music plays; the choice is kept in PlayerPrefs.
    /// </summary>
    public bool MusicEnabled
    {
        get { return this.musicEnabled; }
        set
        {
            this.musicEnabled = value;
            PlayerPrefs.SetInt(MusicEnabledKey, value ? 1 : 0);
            Logger.Log("Music " + (value ? "enabled" : "disabled"));
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the sound effects play; the choice is kept in
    /// PlayerPrefs.
    /// </summary>
    public bool SoundEnabled
    {
        get { return this.soundEnabled; }
        set
        {
            this.soundEnabled = value;
            PlayerPrefs.SetInt(SoundEnabledKey, value ? 1 : 0);
            if (!value)
            {
                this.playingUISfx.Clear();
            }

            Logger.Log("Sound " + (value ? "enabled" : "disabled"));
        }
    }

    /// <summary>
    /// Gets the name of the last sound effect that was played.
    /// </summary>
    public string LastPlayedSfx { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        this.musicEnabled = PlayerPrefs.GetInt(MusicEnabledKey, 1) != 0;
        this.soundEnabled = PlayerPrefs.GetInt(SoundEnabledKey, 1) != 0;
    }

    /// <summary>
    /// Writes the music and sound choices to disk.
    /// </summary>
    public void SaveSettings()
    {
        PlayerPrefs.SetInt(MusicEnabledKey, this.musicEnabled ? 1 : 0);
        PlayerPrefs.SetInt(SoundEnabledKey, this.soundEnabled ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Gets the music that plays on the channel, or null when it is silent.
    /// </summary>
    public string GetChannelMusic(Channels channel)
    {
        string music;
        return this.channelsMusic.TryGetValue(channel, out music) ? music : null;
    }

    /// <summary>
    /// Plays the music on the channel, replacing what played there; None silences the channel.
    /// </summary>
    public void PlayMusic(AudioKeys.MusicKey musicKey, Channels channel)
    {
        this.SetChannelMusic(channel, musicKey == AudioKeys.MusicKey.None ? null : "Music." + musicKey);
    }

    /// <summary>
    /// Plays the music clip on the channel, replacing what played there; None silences the
    /// channel.
    /// </summary>
    public void PlayMusicClip(AudioKeys.MusicClipKey clipKey, Channels channel)
    {
        this.SetChannelMusic(channel, clipKey == AudioKeys.MusicClipKey.None ? null : "MusicClip." + clipKey);
    }

    /// <summary>
    /// Plays the background sound of a cutscene after the delay.
    /// </summary>
    public void PlayCutsceneBackground(AudioKeys.Cutscenes cutscene, float delay)
    {
        if (cutscene == AudioKeys.Cutscenes.None)
        {
            return;
        }

        this.SetChannelMusic(Channels.Channel2, "Cutscene." + cutscene);
        Logger.Log(string.Format("Cutscene background {0} starts in {1} s", cutscene, delay));
    }

    /// <summary>
    /// Plays a sound of the interface; NoSound plays nothing.
    /// </summary>
    public void PlayUISfx(AudioKeys.UISfx sfx)
    {
        if (sfx == AudioKeys.UISfx.None || !this.CanPlay(AudioKeys.Bus.UI))
        {
            return;
        }

        this.playingUISfx.Add(sfx);
        this.LastPlayedSfx = "UISfx." + sfx;
    }

    /// <summary>
    /// Stops a sound of the interface that plays, such as a loop.
    /// </summary>
    public void StopUISfx(AudioKeys.UISfx sfx)
    {
        this.playingUISfx.Remove(sfx);
    }

    /// <summary>
    /// Gets a value indicating whether the sound of the interface plays.
    /// </summary>
    public bool IsUISfxPlaying(AudioKeys.UISfx sfx)
    {
        return this.playingUISfx.Contains(sfx);
    }

    /// <summary>
    /// Plays a sound of the surroundings without a place.
    /// </summary>
    public void PlayEnvironmentSfx(AudioKeys.EnvironmentSfx sfx)
    {
        this.PlayEnvironmentSfx(sfx, null);
    }

    /// <summary>
    /// Plays a sound of the surroundings at the source.
    /// </summary>
    public void PlayEnvironmentSfx(AudioKeys.EnvironmentSfx sfx, Transform source)
    {
        if (sfx == AudioKeys.EnvironmentSfx.None || !this.CanPlay(AudioKeys.Bus.AMBIENT))
        {
            return;
        }

        this.LastPlayedSfx = "EnvironmentSfx." + sfx;
    }

    /// <summary>
    /// Plays a sound of the battle at the source.
    /// </summary>
    public void PlayBattleSfx(AudioKeys.BattleSfx sfx, Transform source)
    {
        if (sfx == AudioKeys.BattleSfx.None || !this.CanPlay(AudioKeys.Bus.WEAPONS))
        {
            return;
        }

        this.LastPlayedSfx = "BattleSfx." + sfx;
    }

    /// <summary>
    /// Plays the sound named by the key without a place.
    /// </summary>
    public void PlaySfx(string key)
    {
        this.PlaySfx(key, null);
    }

    /// <summary>
    /// Plays the sound named by the key at the source.
    /// </summary>
    public void PlaySfx(string key, Transform source)
    {
        if (string.IsNullOrEmpty(key) || !this.soundEnabled)
        {
            return;
        }

        this.LastPlayedSfx = key;
    }

    /// <summary>
    /// Fades the bus out (muted) or back in.
    /// </summary>
    public void FadeBus(AudioKeys.Bus bus, bool isMuted)
    {
        if (isMuted)
        {
            this.mutedBuses.Add(bus);
        }
        else
        {
            this.mutedBuses.Remove(bus);
        }
    }

    /// <summary>
    /// Sets the volume of the bus, from 0 to 1.
    /// </summary>
    public void SetBusVolume(AudioKeys.Bus bus, float volume)
    {
        this.busesVolume[bus] = Mathf.Clamp01(volume);
    }

    /// <summary>
    /// Gets the volume of the bus; a muted bus has none.
    /// </summary>
    public float GetBusVolume(AudioKeys.Bus bus)
    {
        if (this.mutedBuses.Contains(bus))
        {
            return 0f;
        }

        float volume;
        return this.busesVolume.TryGetValue(bus, out volume) ? volume : 1f;
    }

    /// <summary>
    /// Called before another scene loads: the music stops when the next scene has other music,
    /// and the overlays of the second channel always stop.
    /// </summary>
    public void UpdateMusicBeforeSceneLoad(Scene currentScene, Scene nextScene)
    {
        this.SetChannelMusic(Channels.Channel2, null);
        this.playingUISfx.Clear();

        if (GetSceneMusic(currentScene) != GetSceneMusic(nextScene) || IsBattleScene(nextScene))
        {
            this.SetChannelMusic(Channels.Channel1, null);
        }
    }

    /// <summary>
    /// Called once the scene has loaded: a scene outside battles gets its music if the channel is
    /// silent; a battle scene starts its own music after its intro.
    /// </summary>
    public void UpdateMusicAfterSceneLoaded(Scene loadedScene)
    {
        if (IsBattleScene(loadedScene) || this.GetChannelMusic(Channels.Channel1) != null)
        {
            return;
        }

        AudioKeys.MusicKey music = GetSceneMusic(loadedScene);
        if (music != AudioKeys.MusicKey.None)
        {
            this.PlayMusic(music, Channels.Channel1);
        }
    }

    private static AudioKeys.MusicKey GetSceneMusic(Scene scene)
    {
        try
        {
            return AudioKeys.GetMusicKeyByScene(scene);
        }
        catch (ArgumentOutOfRangeException)
        {
            // Scenes without music of their own, such as the empty transition scene.
            return AudioKeys.MusicKey.None;
        }
    }

    private static bool IsBattleScene(Scene scene)
    {
        try
        {
            AudioKeys.GetBattleIntroByScene(scene);
            return true;
        }
        catch (ArgumentOutOfRangeException)
        {
            return false;
        }
    }

    private void SetChannelMusic(Channels channel, string music)
    {
        string current = this.GetChannelMusic(channel);
        if (current == music)
        {
            return;
        }

        if (music == null)
        {
            this.channelsMusic.Remove(channel);
        }
        else
        {
            this.channelsMusic[channel] = music;
        }

        if (this.musicEnabled && music != null)
        {
            Logger.Log(string.Format("Music {0} on {1}", music, channel));
        }
    }

    private bool CanPlay(AudioKeys.Bus bus)
    {
        return this.soundEnabled && !this.mutedBuses.Contains(bus);
    }
}
