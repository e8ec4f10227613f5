using UnityEngine;

/// <summary>
/// Row of the social network selection pop-up: the network's name and icon, and a button that
/// connects the player to it or, for a network open for invites (the pop-up's invite mode lists
/// only those), opens its invite list.
/// </summary>
public sealed class SocialNetworkSelectItemView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the name of the social network.")]
    private UILabel nameLabel;

    [SerializeField]
    [Tooltip("Icon of the social network.")]
    private UISprite icon;

    [SerializeField]
    [Tooltip("Button that connects to the social network, or opens its invite list.")]
    private UIEventButton selectButton;

    private SocialConnection socialConnection;

    private void Awake()
    {
        this.selectButton.Click += this.SelectButton_Click;
    }

    /// <summary>
    /// Shows the social network.
    /// </summary>
    /// <param name="connection">The player's connection to the social network.</param>
    public void Initialize(SocialConnection connection)
    {
        this.socialConnection = connection;
        this.nameLabel.text = connection.SocialNetworkInfo.Name.ToString();
        this.icon.SetSpritePicture(connection.SocialNetworkInfo.IconName);
    }

    private void SelectButton_Click()
    {
        if (this.socialConnection.IsAvailableForInvites)
        {
            PopupManager.ShowInviteFriendsPopup(this.socialConnection);
        }
        else
        {
            this.socialConnection.Connect();
        }
    }
}
