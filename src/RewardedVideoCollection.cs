/*
 * Holds rewarded-video providers sorted by descending Priority and turns their per-provider events
 * into three collection-wide ones. A gold video is found by a waterfall: a stored enumerator asks
 * each provider in turn, advances on every gold not-available response, and shows the first gold
 * ad that becomes available. Once the list runs out, it raises VideoNotAvailable. Repair videos
 * skip the waterfall and play from the first provider holding a preload.
 */
using System;
using Dranera.PocketTroopers.Common;
using System.Collections.Generic;
using System.Linq;

public class RewardedVideoCollection
{
    private readonly List<IRewardedVideo> sortedRewardedVideos = new List<IRewardedVideo>();

    /// <summary>
    /// Tracks the waterfall position for the current gold search. ShowRequstedVideo resets it, and
    /// only RequestNextVideo advances it.
    /// </summary>
    private List<IRewardedVideo>.Enumerator enumerator;
    
    public event Action<ResponseEventArgs> VideoComplete;
    
    public bool IsPreLoadedVideoAvailable
    {
        get { return this.sortedRewardedVideos.Any(item => item.IsPreLoadedVideoAvailable); }
    }

    public IRewardedVideo[] Videos
    {
        get { return this.sortedRewardedVideos.ToArray(); }
    }
    
    public event Action VideoNotAvailable;

    public event Action<ResponseEventArgs> VideoStarted;
    
    public RewardedVideoCollection(IEnumerable<IRewardedVideo> rewardedVideos)
    {
        // OrderByDescending is stable, so providers with equal Priority keep their input order.
        this.sortedRewardedVideos.AddRange(rewardedVideos.OrderByDescending(video=>video.Priority));
        foreach (var sortedRewardedVideo in this.sortedRewardedVideos)
        {
            sortedRewardedVideo.RewardedVideoAvailableResponse += this.RewardedVideo_RewardedVideoAvailableResponse;
            sortedRewardedVideo.RewardedVideoNotAvailableResponse += this.RewardedVideo_RewardedVideoNotAvailableResponse;
            sortedRewardedVideo.RewardedVideoComplete += this.SortedRewardedVideo_RewardedVideoComplete;
        }
    }
    
    public void SetUserData(PlayerProfileData userData)
    {
        foreach (var sortedRewardedVideo in this.sortedRewardedVideos)
        {
            sortedRewardedVideo.SetUserData(userData);
        }
    }

    public void ShowPreloadedVideo()
    {
        var preloadedVideo = this.sortedRewardedVideos.FirstOrDefault(video => video.IsPreLoadedVideoAvailable);
        if (preloadedVideo != null)
        {
            // VideoStarted is raised before the provider starts playback.
            this.OnVideoStarted(new ResponseEventArgs(preloadedVideo, AdRewardName.ShowVideoAndRepairSkills));
            preloadedVideo.ShowPreLoadedVideo();
        }
        else
        {
            this.OnVideoNotAvailable();
        }
    }

    public void ShowRequstedVideo()
    {
        this.enumerator = this.sortedRewardedVideos.GetEnumerator();
        if (!this.RequestNextVideo())
        {
            this.OnVideoNotAvailable();
        }
    }
    
    private void RewardedVideo_RewardedVideoAvailableResponse(ResponseEventArgs video)
    {
        // Repair-kind responses come from background preloads and are ignored here, so a finished
        // preload never starts playback by itself.
        if (video.RewardName != AdRewardName.ShowVideoAndGainGold)
        {
            return;
        }
        
        this.OnVideoStarted(video);
        video.RewardedVideo.ShowRequsetedVideo();
    }

    private void RewardedVideo_RewardedVideoNotAvailableResponse(ResponseEventArgs video)
    {
        if (video.RewardName != AdRewardName.ShowVideoAndGainGold)
        {
            return;
        }

        // Example: with providers A (priority 3) and B (priority 1), A's not-available response
        // moves the search to B. B's not-available response ends the search and raises
        // VideoNotAvailable.
        if (!this.RequestNextVideo())
        {
            this.OnVideoNotAvailable();
        }
    }

    private void SortedRewardedVideo_RewardedVideoComplete(ResponseEventArgs video)
    {
        this.OnVideoComplete(video);
    }
    
    private void OnVideoComplete(ResponseEventArgs video)
    {
        var handler = VideoComplete;
        if (handler != null)
        {
            handler(video);
        }
    }
    
    private void OnVideoNotAvailable()
    {
        var handler = VideoNotAvailable;
        if (handler != null)
        {
            handler();        
        }
    }
    
    private void OnVideoStarted(ResponseEventArgs video)
    {
        var handler = VideoStarted;
        if (handler != null)
        {
            handler(video);
        }
    }

    private bool RequestNextVideo()
    {
        // A null entry also ends the search, and it counts as exhausted.
        if (this.enumerator.MoveNext())
        {
            var currentVideo = this.enumerator.Current;
            if (currentVideo != null)
            {
                currentVideo.Request();
                return true;
            }
        }
        return false;
    }
}
