/*
 * One rewarded-video ad provider. Request asks for a video and answers through the available,
 * not-available and complete events. A video can be shown from that request or from a preloaded
 * one, and Priority is a settable integer.
 */
using System;
using Dranera.PocketTroopers.Common;

public interface IRewardedVideo
{
    event Action<ResponseEventArgs> RewardedVideoAvailableResponse;
    event Action<ResponseEventArgs> RewardedVideoNotAvailableResponse;
    event Action<ResponseEventArgs> RewardedVideoComplete;

    AdsProviderType ProviderType { get; }
    bool IsPreLoadedVideoAvailable { get; }
    int Priority { get; set; }

    void Request();

    void ShowRequsetedVideo();
    void ShowPreLoadedVideo();
    void SetUserData(PlayerProfileData userData);
}
