// Stand-in for the Fyber ads SDK (FyberPlugin): no ad is available unless a test makes one available with Fyber.StandInMakeVideoAvailable.
using System;
using System.Collections.Generic;

namespace FyberPlugin
{
    /// <summary>
    /// The format of an ad.
    /// </summary>
    public enum AdFormat
    {
        OFFER_WALL,
        REWARDED_VIDEO,
    }

    /// <summary>
    /// How a shown ad ended.
    /// </summary>
    public enum AdStatus
    {
        OK,
        Error,
    }

    /// <summary>
    /// Starts the SDK for an app and user. No ad server is reached: rewarded videos are available only after a
    /// test's own call to StandInMakeVideoAvailable.
    /// </summary>
    public class Fyber
    {
        private static readonly Queue<bool> availableVideos = new Queue<bool>();

        private readonly string appId;

        private string userId;

        private string securityToken;

        private Fyber(string appId)
        {
            this.appId = appId;
        }

        /// <summary>
        /// Whether Start has been called.
        /// </summary>
        public static bool IsStarted { get; private set; }

        /// <summary>
        /// The user id the SDK was started with.
        /// </summary>
        public static string StartedUserId { get; private set; }

        /// <summary>
        /// Test hook: makes one rewarded video available to the next request; when shown it is watched to the end
        /// (or closed early when watchedToEnd is false).
        /// </summary>
        public static void StandInMakeVideoAvailable(bool watchedToEnd = true)
        {
            availableVideos.Enqueue(watchedToEnd);
        }

        /// <summary>
        /// Test hook: drops the videos made available and not yet requested.
        /// </summary>
        public static void StandInClearVideos()
        {
            availableVideos.Clear();
        }

        /// <summary>
        /// Begins the settings for the app.
        /// </summary>
        public static Fyber With(string appId)
        {
            return new Fyber(appId);
        }

        /// <summary>
        /// Sets the user id.
        /// </summary>
        public Fyber WithUserId(string userId)
        {
            this.userId = userId;
            return this;
        }

        /// <summary>
        /// Sets the security token.
        /// </summary>
        public Fyber WithSecurityToken(string securityToken)
        {
            this.securityToken = securityToken;
            return this;
        }

        /// <summary>
        /// Starts the SDK with the settings.
        /// </summary>
        public void Start()
        {
            IsStarted = true;
            StartedUserId = this.userId;
        }

        internal static bool TakeVideo(out bool watchedToEnd)
        {
            if (availableVideos.Count > 0)
            {
                watchedToEnd = availableVideos.Dequeue();
                return true;
            }

            watchedToEnd = false;
            return false;
        }
    }

    /// <summary>
    /// The SDK's callbacks.
    /// </summary>
    public static class FyberCallback
    {
        public static event Action<Ad> AdAvailable;

        public static event Action<AdFormat> AdNotAvailable;

        public static event Action<AdResult> AdFinished;

        public static event Action<RequestError> RequestFail;

        public static event Action<string> NativeError;

        internal static void OnAdAvailable(Ad ad)
        {
            if (AdAvailable != null)
            {
                AdAvailable(ad);
            }
        }

        internal static void OnAdNotAvailable(AdFormat format)
        {
            if (AdNotAvailable != null)
            {
                AdNotAvailable(format);
            }
        }

        internal static void OnAdFinished(AdResult result)
        {
            if (AdFinished != null)
            {
                AdFinished(result);
            }
        }

        internal static void OnRequestFail(RequestError error)
        {
            if (RequestFail != null)
            {
                RequestFail(error);
            }
        }
    }

    /// <summary>
    /// The SDK's logging switch.
    /// </summary>
    public static class FyberLogger
    {
        /// <summary>
        /// Whether the SDK logs.
        /// </summary>
        public static bool IsLoggingEnabled { get; private set; }

        public static void EnableLogging(bool shouldLog)
        {
            IsLoggingEnabled = shouldLog;
        }
    }

    /// <summary>
    /// Requests a rewarded video; the answer comes through FyberCallback.
    /// </summary>
    public class RewardedVideoRequester
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

        private bool notifyUserOnCompletion = true;

        private RewardedVideoRequester()
        {
        }

        /// <summary>
        /// A new request.
        /// </summary>
        public static RewardedVideoRequester Create()
        {
            return new RewardedVideoRequester();
        }

        /// <summary>
        /// Whether the user is told when a video is complete.
        /// </summary>
        public RewardedVideoRequester NotifyUserOnCompletion(bool notifyUserOnCompletion)
        {
            this.notifyUserOnCompletion = notifyUserOnCompletion;
            return this;
        }

        /// <summary>
        /// Adds a custom parameter.
        /// </summary>
        public RewardedVideoRequester AddParameter(string key, string value)
        {
            this.parameters[key] = value;
            return this;
        }

        /// <summary>
        /// Requests a video: RequestFail before Start, AdAvailable when a test made one available, else AdNotAvailable.
        /// </summary>
        public void Request()
        {
            if (!Fyber.IsStarted)
            {
                FyberCallback.OnRequestFail(new RequestError("The SDK has not been started."));
                return;
            }

            bool watchedToEnd;
            if (Fyber.TakeVideo(out watchedToEnd))
            {
                FyberCallback.OnAdAvailable(new Ad(AdFormat.REWARDED_VIDEO, watchedToEnd));
            }
            else
            {
                FyberCallback.OnAdNotAvailable(AdFormat.REWARDED_VIDEO);
            }
        }
    }

    /// <summary>
    /// An ad ready to be shown.
    /// </summary>
    public class Ad
    {
        private readonly bool watchedToEnd;

        private bool started;

        internal Ad(AdFormat format, bool watchedToEnd)
        {
            this.AdFormat = format;
            this.watchedToEnd = watchedToEnd;
        }

        public AdFormat AdFormat { get; private set; }

        /// <summary>
        /// Shows the ad (once); AdFinished tells how it ended, once the video has closed at the frame's end.
        /// </summary>
        public void Start()
        {
            if (this.started)
            {
                FyberCallback.OnAdFinished(new AdResult(AdStatus.Error, "The ad has already been shown.", this.AdFormat));
                return;
            }

            this.started = true;
            UnityEngine.EngineLoop.AtEndOfFrame(() => FyberCallback.OnAdFinished(new AdResult(AdStatus.OK, this.watchedToEnd ? "CLOSE_FINISHED" : "CLOSE_ABORTED", this.AdFormat)));
        }

        public override string ToString()
        {
            return "Ad " + this.AdFormat;
        }
    }

    /// <summary>
    /// How a shown ad ended.
    /// </summary>
    public class AdResult
    {
        internal AdResult(AdStatus status, string message, AdFormat format)
        {
            this.Status = status;
            this.Message = message;
            this.AdFormat = format;
        }

        public AdStatus Status { get; private set; }

        public string Message { get; private set; }

        public AdFormat AdFormat { get; private set; }
    }

    /// <summary>
    /// Why a request failed.
    /// </summary>
    public class RequestError
    {
        internal RequestError(string description)
        {
            this.Description = description;
        }

        public string Description { get; private set; }
    }

    /// <summary>
    /// Data about the user, kept for targeting.
    /// </summary>
    public static class User
    {
        /// <summary>
        /// Whether the user has made in-app purchases.
        /// </summary>
        public static bool? Iap { get; private set; }

        /// <summary>
        /// The user's registration time, in seconds since 1970.
        /// </summary>
        public static long? PsTime { get; private set; }

        public static void SetIap(bool iap)
        {
            Iap = iap;
        }

        public static void SetPsTime(long psTime)
        {
            PsTime = psTime;
        }
    }
}
