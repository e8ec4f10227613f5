/*
 * Carries the provider that raised a rewarded-video event and the reward kind concerned, so
 * handlers can call back into it.
 */
using System;
using Dranera.PocketTroopers.Common;

public class ResponseEventArgs : EventArgs
{
	public AdRewardName RewardName { get; private set; }

	public IRewardedVideo RewardedVideo { get; private set; }

	public ResponseEventArgs(IRewardedVideo rewardedVideo, AdRewardName rewardName)
	{
		RewardedVideo = rewardedVideo;
		RewardName = rewardName;
	}
}
