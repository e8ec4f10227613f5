/*
 * Loads and shows a friend's army. ShowOpponent stores the friend id, updates the header from the
 * social user, shows a progress HUD and asks the social connections for that army. Login and
 * army-loaded handlers are added just before each request and removed when either one fires; a
 * successful login removes them and starts the same load again. The loaded soldiers go into the
 * shared slots controller, and picking one opens the friend soldier screen. Back moves the camera
 * to the command center, shows the room screen and opens the leaderboards.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class FriendArmyPreviewPresenter : MonoBehaviour
{
    [SerializeField]
    private FriendArmyPreviewView view;

    /// <summary>
    /// Kept so that a reload after a successful login asks for the same friend.
    /// </summary>
    private string friendGameId;

    private MilitaryBaseCameraManager CameraManager
    {
        get { return Singleton<MilitaryBaseCameraManager>.Instance; }
    }

    private AnotherArmySoldierSlotsController SlotsController
    {
        get { return Singleton<AnotherArmySoldierSlotsController>.Instance; }
    }

    private SocialConnections SocialConnections
    {
        get { return GameContext.Game.Player.SocialConnections; }
    }

    private AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    private void Start()
    {
        this.view.BackButtonClick += this.View_BackButtonClick;
    }

    public void ShowOpponent(string friendGameId, SocialNetworkUser friendSocialUser)
    {
        this.friendGameId = friendGameId;
        this.view.UpdateArmyInfo(friendSocialUser);
        // The header is updated before loading, so it shows even while the army request is
        // pending.
        this.LoadFriendArmy();
    }

    public void HideOpponent()
    {
        this.HideFriendArmy();
        // Also drops the pending load handlers, so a late FriendArmyLoaded after hiding is
        // ignored.
        this.RemoveEventHandlers();
    }

    public void ProcessBack()
    {
        this.NavigateToCommandCenter();
        MenuScreensController.MilitaryBase.ShowRoomScreen();
        PopupManager.ShowLeaderboards();
    }

    private void LoadFriendArmy()
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        // Handlers are added before the request so that a result raised during the call is still
        // received.
        this.AddEventHandlers();
        this.SocialConnections.LoadFriendArmy(this.friendGameId);
    }

    private void AddEventHandlers()
    {
        this.AuthorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;
        this.SocialConnections.FriendArmyLoaded += this.SocialConnections_FriendArmyLoaded;
    }

    private void RemoveEventHandlers()
    {
        this.AuthorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        this.SocialConnections.FriendArmyLoaded -= this.SocialConnections_FriendArmyLoaded;
    }

    private void ShowFriendArmy(ISoldier[] soldiers)
    {
        // Added each time an army is shown and removed in HideFriendArmy; the two calls must stay
        // paired.
        this.SlotsController.SoldierSelected += this.SlotsController_SoldierSelected;
        this.SlotsController.SetSoldiers(soldiers);
        this.SlotsController.ShowView();
    }

    private void HideFriendArmy()
    {
        this.SlotsController.SoldierSelected -= this.SlotsController_SoldierSelected;
        this.SlotsController.HideView();
    }

    private void NavigateToCommandCenter()
    {
        this.CameraManager.NavigateTo(MilitaryBaseCameraAnchorId.CommandCenter);
    }

    private void View_BackButtonClick()
    {
        this.ProcessBack();
    }

    private void SlotsController_SoldierSelected(ISoldier soldier)
    {
        MenuScreensController.MilitaryBase.ShowFriendSoldier(soldier);
    }

    private void SocialConnections_FriendArmyLoaded(FriendArmyReceivedEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // Handlers are dropped once the result arrives, so later loads do not redraw this screen.
        this.RemoveEventHandlers();
        this.ShowFriendArmy(e.Soldiers);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        // Removing first keeps one subscription of each handler, since LoadFriendArmy adds them
        // again.
        this.RemoveEventHandlers();
        this.LoadFriendArmy();
    }
}
