/*
 * Shows one social network's login row and keeps its two buttons matched to the connection.
 * Initialize subscribes to the connection's events and fills in the name and icon. A click shows
 * the progress overlay and starts a connect or a disconnect, and each outcome handler hides the
 * overlay and sets which button is visible from IsConnected. Initialize can be called again with
 * another connection, because it first drops the previous connection's handlers.
 */
using UnityEngine;

/// <summary>
/// Row of the profile settings for one social network: its name and icon, and a button that logs
/// in to it or out of it.
/// </summary>
public sealed class SettingsLoginItemView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the name of the social network.")]
    private UILabel nameLabel;

    [SerializeField]
    [Tooltip("Icon of the social network.")]
    private UISprite icon;

    [SerializeField]
    [Tooltip("Button that logs in to the social network.")]
    private UIEventButton loginButton;

    [SerializeField]
    [Tooltip("Button that logs out of the social network.")]
    private UIEventButton logoutButton;

    private SocialConnection socialConnection;

    private void Awake()
    {
        // Both buttons must be assigned in the inspector, since they are subscribed without a null
        // check.
        this.loginButton.Click += this.LoginButton_Click;
        this.logoutButton.Click += this.LogoutButton_Click;
    }

    private void OnDestroy()
    {
        // Detaches from the connection's events so they no longer reach this destroyed row.
        this.RemoveConnectionHandlers();
    }

    /// <summary>
    /// Shows the social network and whether the player is logged in to it.
    /// </summary>
    /// <param name="connection">The player's connection to the social network.</param>
    public void Initialize(SocialConnection connection)
    {
        // Drops the handlers of a previously shown connection, so a reused row reacts only to the
        // new network.
        this.RemoveConnectionHandlers();
        this.socialConnection = connection;
        this.socialConnection.ConnectSucceeded += this.SocialConnection_Changed;
        this.socialConnection.ConnectFailed += this.SocialConnection_Failed;
        this.socialConnection.DisconnectSucceeded += this.SocialConnection_Disconnected;

        this.nameLabel.text = connection.SocialNetworkInfo.Name.ToString();
        this.icon.SetSpritePicture(connection.SocialNetworkInfo.IconName);
        this.UpdateButtons();
    }

    private void UpdateButtons()
    {
        // Exactly one button is active: login while disconnected, logout while connected.
        bool isConnected = this.socialConnection.IsConnected;
        this.loginButton.gameObject.SetActive(!isConnected);
        this.logoutButton.gameObject.SetActive(isConnected);
    }

    private void RemoveConnectionHandlers()
    {
        if (this.socialConnection != null)
        {
            this.socialConnection.ConnectSucceeded -= this.SocialConnection_Changed;
            this.socialConnection.ConnectFailed -= this.SocialConnection_Failed;
            this.socialConnection.DisconnectSucceeded -= this.SocialConnection_Disconnected;
        }
    }

    private void LoginButton_Click()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        this.socialConnection.Connect();
    }

    private void LogoutButton_Click()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        this.socialConnection.Disconnect();
    }

    private void SocialConnection_Changed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.UpdateButtons();
    }

    private void SocialConnection_Failed()
    {
        // After a failed attempt the buttons are still refreshed from IsConnected, so the row
        // shows the connection's state as it stands.
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.UpdateButtons();
    }

    private void SocialConnection_Disconnected(System.EventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.UpdateButtons();
    }
}
