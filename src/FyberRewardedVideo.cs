/*
 * Wraps the Fyber SDK as one rewarded-video provider with two ad slots: a gold video fetched on
 * demand by Request, and a repair-skills video that is preloaded once SetUserData starts the SDK.
 * Each outgoing request records its reward kind in requestedAdvertRewardName, which acts as a
 * single in-flight lock. The SDK's static callbacks use that kind to file the returned ad into the
 * matching slot, raise the available or not-available event, and then clear the lock. Showing a
 * slot moves its reward kind into showingAdvertRewardName, so OnAdFinished can raise completion
 * and queue a fresh preload.
 */
using FyberPlugin;
using System;
using System.Globalization;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;

public class FyberRewardedVideo : IRewardedVideo
{
	private const string FINISHED_VIDEO_KEYWORD = "FINISHED";

	/// <summary>
	/// Holds the ready repair video; non-null means IsPreLoadedVideoAvailable is true. It is
	/// cleared when shown, when the SDK reports no fill for a repair request, and before each
	/// re-preload.
	/// </summary>
	private Ad preLoadRequestRewardVideoAd;

	/// <summary>
	/// Reward kind of the one request waiting for an SDK callback, or null when idle. While it is
	/// set, another request is refused.
	/// </summary>
	private AdRewardName? requestedAdvertRewardName;

	/// <summary>
	/// Reward kind of the ad now playing. The show methods set it, and OnAdFinished reads it and
	/// clears it. When it is null there, no reward event is raised.
	/// </summary>
	private AdRewardName? showingAdvertRewardName;

	private Ad showRequestRewardVideoAd;

	public event Action<ResponseEventArgs> RewardedVideoAvailableResponse;

	public event Action<ResponseEventArgs> RewardedVideoComplete;

	public event Action<ResponseEventArgs> RewardedVideoNotAvailableResponse;

	public bool IsPreLoadedVideoAvailable
	{
		get
		{
			return preLoadRequestRewardVideoAd != null;
		}
	}

	public int Priority { get; set; }

	public AdsProviderType ProviderType
	{
		get
		{
			return AdsProviderType.Fyber;
		}
	}

	public FyberRewardedVideo(int priority)
	{
		Priority = priority;
		FyberLogger.EnableLogging(true);
		// These handlers attach to static SDK callbacks, so every instance built receives and
		// reacts to every callback.
		FyberCallback.AdNotAvailable += OnAdNotAvailable;
		FyberCallback.RequestFail += OnRequestFail;
		FyberCallback.AdFinished += OnAdFinished;
		FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;
		FyberCallback.AdAvailable += OnAdAvailable;
		requestedAdvertRewardName = null;
	}

	public void Request()
	{
		Logger.Log("Fyber: RequestBrandEngageOffers", "ADVERTISEMENT", 2);
		// Only one request may be in flight. If one is already pending, the gold request fails at
		// once by raising the not-available event synchronously, so the collection moves on to its
		// next provider within this same call.
		if (!requestedAdvertRewardName.HasValue)
		{
			requestedAdvertRewardName = AdRewardName.ShowVideoAndGainGold;
			// The reward kind's integer value is sent as the pub0 parameter, formatted with the
			// invariant culture.
			RewardedVideoRequester.Create().NotifyUserOnCompletion(false)
				.AddParameter("pub0", ((int)requestedAdvertRewardName.Value).ToString(CultureInfo.InvariantCulture))
				.Request();
		}
		else
		{
			OnRewardedVideoNotAvailableResponse(AdRewardName.ShowVideoAndGainGold);
		}
	}

	public void SetUserData(PlayerProfileData userData)
	{
		Logger.Log($"Fyber: SetUserId = {userData.Id}", "ADVERTISEMENT", 2);
		string fyberAppId = ConfigurationManager<AppConfiguration>.Configuration.Credentials.FyberAppId;
		string fyberSecurityToken = ConfigurationManager<AppConfiguration>.Configuration.Credentials.FyberSecurityToken;
		Fyber.With(fyberAppId).WithUserId(userData.Id).WithSecurityToken(fyberSecurityToken)
			.Start();

		// The preload follows the SDK start. It is skipped if a request is already pending or a
		// repair ad is already held.
		RequestPreLoadVideo();
		UpdateUserData(userData);
	}

	public void ShowRequsetedVideo()
	{
		Logger.Log("Fyber: Show video", "ADVERTISEMENT", 2);
		if (showRequestRewardVideoAd != null)
		{
			showingAdvertRewardName = AdRewardName.ShowVideoAndGainGold;
			showRequestRewardVideoAd.Start();
			// The slot is emptied right after Start, so a second call logs an error until a new
			// gold ad arrives.
			showRequestRewardVideoAd = null;
		}
		else
		{
			Logger.LogError("Try to show video before it has been requested", "ADVERTISEMENT");
		}
	}

	public void ShowPreLoadedVideo()
	{
		Logger.Log("Fyber: Show preloaded video", "ADVERTISEMENT", 2);
		if (preLoadRequestRewardVideoAd != null)
		{
			showingAdvertRewardName = AdRewardName.ShowVideoAndRepairSkills;
			preLoadRequestRewardVideoAd.Start();
			preLoadRequestRewardVideoAd = null;
		}
		else
		{
			Logger.LogError("Try to show video before it has been requested", "ADVERTISEMENT");
		}
	}

	private void OnAdAvailable(Ad ad)
	{
		Logger.Log($"Fyber: OnAdAvailable ad = {ad}", "ADVERTISEMENT", 2);
		// Callbacks that arrive with no pending request are ignored, because there is no reward
		// kind to file the ad under.
		if (!requestedAdvertRewardName.HasValue)
		{
			return;
		}
		// Example: a pending ShowVideoAndRepairSkills request answered with a rewarded-video ad
		// fills preLoadRequestRewardVideoAd and raises the available event with that kind. Any
		// other ad format reports not available instead.
		switch (ad.AdFormat)
		{
		case AdFormat.REWARDED_VIDEO:
			switch (requestedAdvertRewardName.Value)
			{
			case AdRewardName.ShowVideoAndGainGold:
				showRequestRewardVideoAd = ad;
				break;
			case AdRewardName.ShowVideoAndRepairSkills:
				preLoadRequestRewardVideoAd = ad;
				break;
			}
			OnRewardedVideoAvailableResponse(requestedAdvertRewardName.Value);
			break;
		default:
			OnRewardedVideoNotAvailableResponse(requestedAdvertRewardName.Value);
			break;
		}
		// Clearing the lock here lets the next Request or preload go out.
		requestedAdvertRewardName = null;
	}

	private void OnAdFinished(AdResult result)
	{
		Logger.Log($"Fyber: OnAdFinished. Rewarded video closed with result: {result.Status} and message: {result.Message} format: {result.AdFormat}", "ADVERTISEMENT", 2);
		switch (result.AdFormat)
		{
		case AdFormat.REWARDED_VIDEO:
			// Completion needs all three conditions: SDK status OK, a show started by this class,
			// and a message containing FINISHED. A video closed early raises no reward event.
			if (result.Status == AdStatus.OK && showingAdvertRewardName.HasValue && IsVideoFinished(result.Message))
			{
				OnRewardedVideoComplete(showingAdvertRewardName.Value);
			}
			// After any video shown here ends, finished or not, the preloaded ad is dropped and a
			// fresh one requested, keeping one repair video ready.
			if (showingAdvertRewardName.HasValue)
			{
				preLoadRequestRewardVideoAd = null;
				RequestPreLoadVideo();
			}
			break;
		case AdFormat.OFFER_WALL:
			break;
		}
		// Cleared for every format, so a later finish callback cannot reuse the old reward kind.
		showingAdvertRewardName = null;
	}

	private bool IsVideoFinished(string message)
	{
		return message.Contains(FINISHED_VIDEO_KEYWORD);
	}

	private void OnAdNotAvailable(AdFormat advertFormat)
	{
		Logger.Log($"Fyber: OnAdNotAvailable adFormat = {advertFormat}", "ADVERTISEMENT", 2);
		// Drops any stale ad in the slot the failed request was meant to fill, then reports
		// failure under the pending reward kind and frees the lock.
		if (requestedAdvertRewardName.HasValue)
		{
			switch (advertFormat)
			{
			case AdFormat.REWARDED_VIDEO:
				switch (requestedAdvertRewardName.Value)
				{
				case AdRewardName.ShowVideoAndGainGold:
					showRequestRewardVideoAd = null;
					break;
				case AdRewardName.ShowVideoAndRepairSkills:
					preLoadRequestRewardVideoAd = null;
					break;
				}
				break;
			case AdFormat.OFFER_WALL:
				break;
			}
			OnRewardedVideoNotAvailableResponse(requestedAdvertRewardName.Value);
			requestedAdvertRewardName = null;
		}
	}

	private void OnNativeExceptionReceivedFromSDK(string message)
	{
		Logger.LogError($"Fyber: OnNativeExceptionReceivedFromSDK message = {message}", "ADVERTISEMENT");
	}

	private void OnRequestFail(RequestError error)
	{
		Logger.Log($"Fyber: OnRequestFail error = {error.Description}", "ADVERTISEMENT", 2);
		// Same outcome for listeners as no fill, but the ad slots are left untouched.
		if (requestedAdvertRewardName.HasValue)
		{
			OnRewardedVideoNotAvailableResponse(requestedAdvertRewardName.Value);
			requestedAdvertRewardName = null;
		}
	}

	private void OnRewardedVideoAvailableResponse(AdRewardName rewardName)
	{
		if (this.RewardedVideoAvailableResponse != null)
		{
			this.RewardedVideoAvailableResponse(new ResponseEventArgs(this, rewardName));
		}
	}

	private void OnRewardedVideoComplete(AdRewardName rewardName)
	{
		if (this.RewardedVideoComplete != null)
		{
			this.RewardedVideoComplete(new ResponseEventArgs(this, rewardName));
		}
	}

	private void OnRewardedVideoNotAvailableResponse(AdRewardName rewardName)
	{
		if (this.RewardedVideoNotAvailableResponse != null)
		{
			this.RewardedVideoNotAvailableResponse(new ResponseEventArgs(this, rewardName));
		}
	}

	private void RequestPreLoadVideo()
	{
		// Together, both guards keep at most one request in flight and at most one preloaded
		// repair ad held.
		if (!requestedAdvertRewardName.HasValue && preLoadRequestRewardVideoAd == null)
		{
			requestedAdvertRewardName = AdRewardName.ShowVideoAndRepairSkills;
			RewardedVideoRequester.Create().NotifyUserOnCompletion(false)
				.AddParameter("pub0", ((int)requestedAdvertRewardName.Value).ToString(CultureInfo.InvariantCulture))
				.Request();
		}
	}

	private void UpdateUserData(PlayerProfileData userData)
	{
		// Marks the user as a payer after at least one purchase. The registration date is passed
		// as seconds since the Unix epoch, with the fraction truncated; for example, one day after
		// the epoch gives 86400.
		bool isPayer = userData.IAPCount > 0;
		DateTime registrationDate = userData.RegistrationDate;
		User.SetIap(isPayer);
		DateTime start = new DateTime(1970, 1, 1);
		User.SetPsTime((long)(registrationDate - start).TotalSeconds);
	}
}
