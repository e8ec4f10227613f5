// Stand-in for the Facebook SDK (Facebook.Unity): logs a local test user in and answers from that user's data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    /// <summary>
    /// Called with the result of an SDK call.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    /// <summary>
    /// The method of a Graph API request.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }

    /// <summary>
    /// The Facebook SDK. It talks to no server: login logs the local test user in (see the StandIn members,
    /// which tests may change), and Graph requests and app requests are answered from that user's data.
    /// </summary>
    public static class FB
    {
        /// <summary>
        /// A Facebook user of the local test data.
        /// </summary>
        public sealed class StandInUser
        {
            public string Id { get; set; }

            public string FirstName { get; set; }

            public string LastName { get; set; }

            public string PictureUrl { get; set; }
        }

        /// <summary>
        /// Test hook: the user a login logs in.
        /// </summary>
        public static StandInUser StandInTestUser { get; set; } = new StandInUser
        {
            Id = "100000000000001",
            FirstName = "Test",
            LastName = "User",
            PictureUrl = string.Empty,
        };

        /// <summary>
        /// Test hook: the test user's friends who use the app (none by default).
        /// </summary>
        public static List<StandInUser> StandInFriends { get; } = new List<StandInUser>();

        /// <summary>
        /// Whether the SDK is ready (the stand-in needs no initialization).
        /// </summary>
        public static bool IsInitialized
        {
            get { return true; }
        }

        /// <summary>
        /// Whether a user is logged in.
        /// </summary>
        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// The app's Facebook id (none is configured for the stand-in).
        /// </summary>
        public static string AppId
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Logs the test user in with the permissions and calls back with the result.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            StandInUser user = StandInTestUser;
            AccessToken.CurrentAccessToken = new AccessToken(
                "stand-in-token-" + user.Id,
                user.Id,
                DateTime.UtcNow.AddDays(60),
                permissions != null ? permissions.ToList() : new List<string>());
            string raw = Serialize(new Dictionary<string, object>
            {
                { "access_token", AccessToken.CurrentAccessToken.TokenString },
                { "user_id", user.Id },
                { "granted_permissions", AccessToken.CurrentAccessToken.Permissions },
            });
            if (callback != null)
            {
                callback(new Result(null, raw) { AccessToken = AccessToken.CurrentAccessToken });
            }
        }

        /// <summary>
        /// Logs the user out.
        /// </summary>
        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Sends an app request from the logged-in user to the given users (an empty choice when none are given).
        /// </summary>
        public static void AppRequest(
            string message,
            IEnumerable<string> to = null,
            IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null,
            int? maxRecipients = null,
            string data = "",
            string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            Result result;
            if (!IsLoggedIn)
            {
                result = new Result("Not logged in", string.Empty);
            }
            else
            {
                List<string> recipients = to != null ? to.ToList() : new List<string>();
                result = new Result(null, Serialize(new Dictionary<string, object>
                {
                    { "request", Guid.NewGuid().ToString("N") },
                    { "to", recipients },
                }));
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Answers a Graph API query about the logged-in user ("/me?fields=..."): the user's names, picture and id,
        /// or, when friends are asked for, the user's friends.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Result result;
            string path = Uri.UnescapeDataString(query ?? string.Empty);
            if (!IsLoggedIn)
            {
                result = new Result("Not logged in", string.Empty);
            }
            else if (method != HttpMethod.GET || !path.StartsWith("/me", StringComparison.Ordinal))
            {
                result = new Result("Unsupported request: " + method + " " + path, string.Empty);
            }
            else if (path.Contains("friends"))
            {
                List<object> friends = StandInFriends.Select(f => (object)Describe(f)).ToList();
                result = new Result(null, Serialize(new Dictionary<string, object>
                {
                    { "friends", new Dictionary<string, object> { { "data", friends } } },
                    { "id", StandInTestUser.Id },
                }));
            }
            else
            {
                result = new Result(null, Serialize(Describe(StandInTestUser)));
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Logs an app event (the stand-in keeps none).
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
        }

        private static Dictionary<string, object> Describe(StandInUser user)
        {
            return new Dictionary<string, object>
            {
                { "first_name", user.FirstName ?? string.Empty },
                { "last_name", user.LastName ?? string.Empty },
                { "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", user.PictureUrl ?? string.Empty } } } } },
                { "id", user.Id },
            };
        }

        private static string Serialize(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        private sealed class Result : IGraphResult, IAppRequestResult, ILoginResult
        {
            public Result(string error, string rawResult)
            {
                this.Error = error;
                this.RawResult = rawResult;
            }

            public string Error { get; private set; }

            public string RawResult { get; private set; }

            public bool Cancelled
            {
                get { return false; }
            }

            public AccessToken AccessToken { get; set; }
        }
    }

    /// <summary>
    /// The logged-in user's access token.
    /// </summary>
    public class AccessToken
    {
        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            this.TokenString = tokenString;
            this.UserId = userId;
            this.ExpirationTime = expirationTime;
            this.Permissions = permissions;
        }

        /// <summary>
        /// The token of the logged-in user, or null.
        /// </summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        public DateTime ExpirationTime { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }

    /// <summary>
    /// The result of an SDK call.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// The error, or null on success.
        /// </summary>
        string Error { get; }

        /// <summary>
        /// The answer as JSON text.
        /// </summary>
        string RawResult { get; }

        /// <summary>
        /// Whether the user cancelled.
        /// </summary>
        bool Cancelled { get; }
    }

    /// <summary>
    /// The result of a Graph API request.
    /// </summary>
    public interface IGraphResult : IResult
    {
    }

    /// <summary>
    /// The result of an app request.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
    }

    /// <summary>
    /// The result of a login.
    /// </summary>
    public interface ILoginResult : IResult
    {
        /// <summary>
        /// The token of the logged-in user.
        /// </summary>
        AccessToken AccessToken { get; }
    }
}
