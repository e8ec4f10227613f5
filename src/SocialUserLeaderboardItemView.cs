/*
 * Leaderboard row for a player with a social identity. It shows the social user's name and avatar,
 * or a localized own-army name when the identity matches no known social user, and offers a button
 * to view that player's army. The button closes the leaderboards popup and the current screen and
 * moves the camera to the map; once the camera is anchored, it opens the army view.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class SocialUserLeaderboardItemView : LeaderboardItemView
{
    #region Fields

    [SerializeField]
    private AvatarView avatarView;

    [SerializeField]
    private UIEventButton viewArmyButton;

    [SerializeField]
    private UILabel socialUserNameLabel;

    private SocialNetworkUser socialNetworkUser;

    #endregion

    #region Properties

    private Player Player
    {
        get
        {
            return GameContext.Game.Player;
        }
    }

    private SocialConnections SocialConnections
    {
        get
        {
            return Player.SocialConnections;
        }
    }

    private MilitaryBaseCameraManager CameraManager
    {
        get
        {
            return Singleton<MilitaryBaseCameraManager>.Instance;
        }
    }

    #endregion

    #region Methods

    private void Start()
    {
        this.viewArmyButton.Click += this.ViewArmyButton_Click;
    }

    public override void Initialize(PlayerStats playerStats, int position)
    {
        base.Initialize(playerStats, position);

        this.socialNetworkUser = this.SocialConnections.GetSocialUser(playerStats.PlayerSocialIdentity);

        if (this.socialNetworkUser != null)
        {
            this.socialUserNameLabel.text = string.Format("{0} {1}", this.socialNetworkUser.FirstName, this.socialNetworkUser.LastName);
            this.avatarView.Initialize(this.socialNetworkUser.AvatarURL);
        }
        else 
        {
            this.socialUserNameLabel.text = Loc.GetTranslation("Social", "MyArmyName");
        }

        // The button is hidden on the local player's own row, which is found by comparing game
        // ids.
        bool canViewUserArmy = playerStats.PlayerGameId != Player.Id;
        this.viewArmyButton.gameObject.SetActive(canViewUserArmy);
    }

    private void NavigateToBattleTable()
    {
        // Subscribed before NavigateTo; the handler unsubscribes itself, so it runs once per
        // click.
        this.CameraManager.CameraAnchored += this.CameraManager_CameraAnchored;

        this.CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.Map);
    }

    private void ViewArmyButton_Click()
    {
        PopupManager.HidePopup<PopupLeaderboards>();
        Singleton<MenuScreensController>.Instance.HideCurrentScreen();

        NavigateToBattleTable();
    }

    private void CameraManager_CameraAnchored(CameraAnchor anchor)
    {
        this.CameraManager.CameraAnchored -= this.CameraManager_CameraAnchored;

        // socialNetworkUser may be null here when no social user matched in Initialize.
        MenuScreensController.MilitaryBase.ShowFriendArmy(this.PlayerStats.PlayerGameId, this.socialNetworkUser);
    }

    #endregion
}
