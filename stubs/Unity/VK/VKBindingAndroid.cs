// Stand-in for the VK Android plugin (VKBindingAndroid): logs a local test user in and answers, as the plugin does, by messages to the "VKEventListener" object.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The kind of a VK friends list or app request; the plugin passes the caller's value back with the answer.
/// </summary>
public enum VKRequestType
{
}

/// <summary>
/// The VK plugin. It talks to no server: login logs the local test user in (see the StandIn members, which
/// tests may change), and each call answers, on the next frame as the native plugin does, with a JSON message
/// sent to the game object named "VKEventListener".
/// </summary>
public static class VKBindingAndroid
{
    private const string ListenerName = "VKEventListener";

    private static bool loggedIn;

    /// <summary>
    /// A VK user of the local test data.
    /// </summary>
    public sealed class StandInUser
    {
        public int Id { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string AvatarUrl { get; set; }
    }

    /// <summary>
    /// Test hook: the user a login logs in.
    /// </summary>
    public static StandInUser StandInTestUser { get; set; } = new StandInUser
    {
        Id = 1,
        FirstName = "Test",
        LastName = "User",
        AvatarUrl = string.Empty,
    };

    /// <summary>
    /// Test hook: the test user's friends who use the app (none by default).
    /// </summary>
    public static List<StandInUser> StandInFriends { get; } = new List<StandInUser>();

    /// <summary>
    /// Test hook: the app requests the logged-in user sent (the receiver's id and the text), oldest first.
    /// </summary>
    public static List<(long UserId, string Text)> StandInSentRequests { get; } = new List<(long UserId, string Text)>();

    /// <summary>
    /// Test hook: the ids of the groups the test user is a member of (none by default).
    /// </summary>
    public static HashSet<int> StandInGroups { get; } = new HashSet<int>();

    /// <summary>
    /// The app id given at initialization.
    /// </summary>
    public static int AppId { get; private set; }

    /// <summary>
    /// Keeps the app id.
    /// </summary>
    public static void Initialize(int appId)
    {
        AppId = appId;
    }

    /// <summary>
    /// Logs the test user in and sends the token (VKReceivedToken).
    /// </summary>
    public static void Login(string[] permissions)
    {
        loggedIn = true;
        SendToken();
    }

    /// <summary>
    /// Logs the user out.
    /// </summary>
    public static void Logout()
    {
        loggedIn = false;
    }

    /// <summary>
    /// Sends the logged-in user's token (VKReceivedToken), or VKFailedToReceiveToken.
    /// </summary>
    public static void GetAccessToken()
    {
        if (loggedIn)
        {
            SendToken();
        }
        else
        {
            Send("VKFailedToReceiveToken", "User is not logged in");
        }
    }

    /// <summary>
    /// Sends up to maxCount of the user's app friends (VKAppsFriendsListReceived), or VKAppsFriendsListFailedToReceive.
    /// </summary>
    public static void GetAppFriendsList(VKRequestType requestType, int maxCount)
    {
        if (!loggedIn)
        {
            Send("VKAppsFriendsListFailedToReceive", "User is not logged in");
            return;
        }

        string usersJson = Serialize(StandInFriends.Take(maxCount).Select(Describe).ToList());
        Send("VKAppsFriendsListReceived", Serialize(new Dictionary<string, object>
        {
            { "requestType", (int)requestType },
            { "usersJson", usersJson },
        }));
    }

    /// <summary>
    /// Sends the known users (the test user and friends) with those ids (VKUsersReceived), or VKUsersFailedToReceive.
    /// </summary>
    public static void GetUsers(int[] usersIds)
    {
        if (!loggedIn)
        {
            Send("VKUsersFailedToReceive", "User is not logged in");
            return;
        }

        List<StandInUser> known = new List<StandInUser>(StandInFriends) { StandInTestUser };
        List<Dictionary<string, object>> users = usersIds
            .Select(id => known.FirstOrDefault(u => u.Id == id))
            .Where(u => u != null)
            .Select(Describe)
            .ToList();
        Send("VKUsersReceived", Serialize(users));
    }

    /// <summary>
    /// Sends whether the user is a member of the group (VKGroupIsMember), or VKGroupIsMemberError.
    /// </summary>
    public static void IsUserMemberOfGroup(int groupId)
    {
        if (!loggedIn)
        {
            Send("VKGroupIsMemberError", "User is not logged in");
            return;
        }

        Send("VKGroupIsMember", DescribeMembership(groupId));
    }

    /// <summary>
    /// Makes the user a member of the group and sends it (VKGroupJoined), or VKGroupFailedToJoin.
    /// </summary>
    public static void JoinGroup(int groupId)
    {
        if (!loggedIn)
        {
            Send("VKGroupFailedToJoin", "User is not logged in");
            return;
        }

        StandInGroups.Add(groupId);
        Send("VKGroupJoined", DescribeMembership(groupId));
    }

    /// <summary>
    /// Sends an app request to a user; without a login it answers VKRequestError.
    /// </summary>
    public static void SendUserRequest(long userId, string text, VKRequestType requestType, string requestUniqueName)
    {
        if (!loggedIn)
        {
            Send("VKRequestError", "User is not logged in");
            return;
        }

        StandInSentRequests.Add((userId, text));
    }

    /// <summary>
    /// Whether the VK app is installed (it is not, here).
    /// </summary>
    public static bool CheckVkAppInstalled()
    {
        return false;
    }

    /// <summary>
    /// Whether a user is logged in.
    /// </summary>
    public static bool IsLoggedIn()
    {
        return loggedIn;
    }

    private static void SendToken()
    {
        Send("VKReceivedToken", Serialize(new Dictionary<string, object>
        {
            { "AccessToken", "stand-in-token-" + StandInTestUser.Id },
            { "UserId", StandInTestUser.Id },
            { "Secret", string.Empty },
            { "HTTPSRequired", true },
        }));
    }

    private static string DescribeMembership(int groupId)
    {
        return Serialize(new Dictionary<string, object>
        {
            { "GroupId", groupId },
            { "IsMember", StandInGroups.Contains(groupId) },
        });
    }

    private static Dictionary<string, object> Describe(StandInUser user)
    {
        return new Dictionary<string, object>
        {
            { "id", user.Id },
            { "first_name", user.FirstName ?? string.Empty },
            { "last_name", user.LastName ?? string.Empty },
            { "photo_100", user.AvatarUrl ?? string.Empty },
        };
    }

    private static string Serialize(object value)
    {
        return JsonSerializer.Serialize(value);
    }

    private static void Send(string method, string payload)
    {
        Dispatcher.Enqueue(method, payload);
    }

    /// <summary>
    /// Delivers the answers to the listener object on the frame after the call.
    /// </summary>
    private sealed class Dispatcher : MonoBehaviour
    {
        private static Dispatcher instance;

        private readonly Queue<KeyValuePair<string, string>> pending = new Queue<KeyValuePair<string, string>>();

        public static void Enqueue(string method, string payload)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("VKBindingAndroid");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<Dispatcher>();
            }

            instance.pending.Enqueue(new KeyValuePair<string, string>(method, payload));
        }

        private void Update()
        {
            while (this.pending.Count > 0)
            {
                KeyValuePair<string, string> message = this.pending.Dequeue();
                GameObject listener = GameObject.Find(ListenerName);
                if (listener != null)
                {
                    listener.SendMessage(message.Key, message.Value, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
