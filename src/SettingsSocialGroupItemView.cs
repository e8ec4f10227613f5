using UnityEngine;

/// <summary>
/// Row of the support settings for one group of a social network: the group's name and picture,
/// the network's icon, and a button that joins the group while the player may still join it.
/// </summary>
public sealed class SettingsSocialGroupItemView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label with the name of the group.")]
    private UILabel nameLabel;

    [SerializeField]
    [Tooltip("Picture of the group.")]
    private UISprite groupPicture;

    [SerializeField]
    [Tooltip("Icon of the group's social network.")]
    private UISprite socialNetworkIcon;

    [SerializeField]
    [Tooltip("Button that joins the group.")]
    private UIEventButton joinButton;

    private SocialNetworkGroup group;

    private void Awake()
    {
        this.joinButton.Click += this.JoinButton_Click;
    }

    private void OnDestroy()
    {
        this.RemoveGroupHandlers();
    }

    /// <summary>
    /// Shows the group.
    /// </summary>
    /// <param name="socialNetworkGroup">The group.</param>
    /// <param name="isAvailable">True when the player may still join the group.</param>
    /// <param name="socialNetworkIconName">The name of the icon of the group's social network.</param>
    public void Initialize(SocialNetworkGroup socialNetworkGroup, bool isAvailable, string socialNetworkIconName)
    {
        this.RemoveGroupHandlers();
        this.group = socialNetworkGroup;
        this.group.Joined += this.Group_Joined;
        this.group.JoinFailed += this.Group_JoinFailed;
        this.nameLabel.text = socialNetworkGroup.Info.Name;
        this.groupPicture.SetSpritePicture(socialNetworkGroup.Info.PictureName);
        this.socialNetworkIcon.SetSpritePicture(socialNetworkIconName);
        this.joinButton.isEnabled = isAvailable;
    }

    private void RemoveGroupHandlers()
    {
        if (this.group != null)
        {
            this.group.Joined -= this.Group_Joined;
            this.group.JoinFailed -= this.Group_JoinFailed;
        }
    }

    private void JoinButton_Click()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        this.group.Join();
    }

    private void Group_Joined(string groupId)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        this.joinButton.isEnabled = false;
    }

    private void Group_JoinFailed()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
    }
}
