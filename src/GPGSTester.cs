/*
 * Manual test harness for a Google Play social network wrapper. Start creates and initializes its
 * own instance and subscribes handlers that log login results, friend lists and errors. The public
 * methods forward login, logout and friend requests to that instance, or log its logged-in flag.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public class GPGSTester : MonoBehaviour
{
    private GooglePlaySocialNetwork network;

    private void Start()
    {
        this.network = new GooglePlaySocialNetwork();
        this.network.StartInitialization();

        this.network.LoginSucceed += Network_LoginSucceed;
        this.network.FriendsReceived += Network_FriendsReceived;
        this.network.ErrorOccurred += Network_ErrorOccurred;
    }

    private void Network_LoginSucceed(SocialNetworkAccessData accessData)
    {
        Debug.Log(string.Format("##### Login succeeded. UserId: {0}", accessData.UserId));
    }

    private void Network_FriendsReceived(SocialNetworkFriendsReceivedEventArgs e)
    {
        string message = "##### Friends List:";
        // Builds one message with a line per friend, so the whole list appears in a single log
        // entry; an empty list logs only the header.
        foreach (var user in e.Friends)
        {
            message += string.Format("\n # ID: {0} FirstName: {1} LastName: {2}", user.Id, user.FirstName, user.LastName);
        }

        Debug.Log(message);
    }

    private void Network_ErrorOccurred(SocialNetworkErrorEventArgs e)
    {
        Debug.Log(string.Format("##### Error Occurred\nType: {0}\n Message: {1}", e.ErrorType, e.ErrorMessage));
    }

    public void Login()
    {
        this.network.LogIn();
    }

    public void IsLoggedIn()
    {
        Debug.Log(string.Format("##### IsLoggedIn: {0}", this.network.IsLoggedIn));
    }

    public void GetFriends()
    {
        this.network.RequestFriendsInApp();
    }

    public void Logout()
    {
        this.network.LogOut();
    }
}
