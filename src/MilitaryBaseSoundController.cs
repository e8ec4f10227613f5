/*
 * Switches base music and area sound buses to match the camera anchor the player moves to. Each
 * anchor picks a music clip and one bus. UpdateAudio restarts the clip only when it changes, fades
 * out all five area buses, fades in the chosen one and then sets the focused trooper's volume.
 */
using UnityEngine;

/// <summary>
/// Used to control sounds on the Military base.
/// </summary>
public class MilitaryBaseSoundController : Singleton<MilitaryBaseSoundController>
{
    /// <summary>
    /// Focused-trooper bus volume for every bus except the training field, which gets full volume
    /// 1.
    /// </summary>
    private const float INDOOR_TROOPERS_VOLUME = 0.5f;

    /// <summary>
    /// Remembers the last clip requested, so moving between indoor anchors does not restart the
    /// same track.
    /// </summary>
    private AudioKeys.MusicClipKey currentMusicClip;

    /// <summary>
    /// Defines which music clip play depending on the given anchor.
    /// </summary>
    /// <param name="anchorId">Anchor identifier used to take the music clip.</param>
    /// <exception cref="System.ArgumentException">
    /// Invalid set of arguments.
    /// </exception>
    public void PlayMusicClip(MilitaryBaseCameraAnchorId anchorId)
    {
        switch (anchorId)
        {
            case MilitaryBaseCameraAnchorId.CommandCenter:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.CommandCenter);
                break;
            }

            case MilitaryBaseCameraAnchorId.Gym:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.Gym);
                break;
            }

            case MilitaryBaseCameraAnchorId.Hospital:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.Hospital);
                break;
            }

            // Workbench and Map have no bus of their own and share the command center's ambience.
            case MilitaryBaseCameraAnchorId.Workbench:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.CommandCenter);
                break;
            }

            case MilitaryBaseCameraAnchorId.Map:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.CommandCenter);
                break;
            }

            case MilitaryBaseCameraAnchorId.Warehouse:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.Lounge);
                break;  
            }

            // None is not one of the five buses MuteAllBuses fades out, so none of them is faded
            // back in here.
            case MilitaryBaseCameraAnchorId.HeadquartersOverview:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseIndoor, AudioKeys.Bus.None);
                break;
            }

            case MilitaryBaseCameraAnchorId.RecruitmentField:
            {
                this.UpdateAudio(AudioKeys.MusicClipKey.MilitaryBaseOutdoor, AudioKeys.Bus.TrainingField);
                break;
            }

            // Any anchor without a case throws before UpdateAudio, leaving music and buses
            // unchanged.
            default:
            {
                throw new System.ArgumentException("There is no military base camera anchor.");
            }
        }
    }

    private void UpdateAudio(AudioKeys.MusicClipKey audioKey, AudioKeys.Bus bus)
    {
        if (this.currentMusicClip != audioKey)
        {
            PersistentGenericSingleton<AudioController>.Instance.PlayMusicClip(audioKey, AudioController.Channels.Channel1);
            this.currentMusicClip = audioKey;
        }

        // Muting every area bus first and then fading one in leaves at most the chosen bus active;
        // reversing the order would fade the chosen bus back out.
        this.MuteAllBuses();

        PersistentGenericSingleton<AudioController>.Instance.FadeBus(bus, false);

        // RecruitmentField uses TrainingField, so the trooper bus gets 1, while Hospital gets 0.5.
        float indoorsTroopersVolume =
            bus == AudioKeys.Bus.TrainingField ? 1f : INDOOR_TROOPERS_VOLUME;
        PersistentGenericSingleton<AudioController>.Instance.SetBusVolume(
            AudioKeys.Bus.FocusTrooper,
            indoorsTroopersVolume);
    }

    private void MuteAllBuses()
    {
        PersistentGenericSingleton<AudioController>.Instance.FadeBus(AudioKeys.Bus.CommandCenter, true);
        PersistentGenericSingleton<AudioController>.Instance.FadeBus(AudioKeys.Bus.Gym, true);
        PersistentGenericSingleton<AudioController>.Instance.FadeBus(AudioKeys.Bus.Hospital, true);
        PersistentGenericSingleton<AudioController>.Instance.FadeBus(AudioKeys.Bus.Lounge, true);
        PersistentGenericSingleton<AudioController>.Instance.FadeBus(AudioKeys.Bus.TrainingField, true);
    }
}
