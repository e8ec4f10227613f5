/*
 * Profile settings tab that rebuilds its content on each InitializeView. Old login rows are
 * destroyed and the rename view is bound to the current player name. One login row per social
 * connection is created only while the game is in a military base location, and then the Google
 * buttons are refreshed. Google Play login and logout also refresh the buttons, but only while the
 * tab is enabled, because the subscription lives in OnEnable and OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class ProfileSettingsTab : SettingsTab
{
    [SerializeField]
    private SettingsLoginItemView loginItemViewPrefab;

    [SerializeField]
    private PlayerRenameView armyRenameView;

    [SerializeField]
    private GoogleButtonsController googleButtons;

    private List<SettingsLoginItemView> loginItemViews = new List<SettingsLoginItemView>();

    private SocialConnections SocialConnections
    {
        get { return GameContext.Game.Player.SocialConnections; }
    }

    private PlayerName PlayerName
    {
        get { return GameContext.Game.Player.Name; }
    }

    private SocialNetworkAuthorizationController GooglePlayAuthorizationController
    {
        get { return GameContext.Game.AuthorizationController.GooglePlayAuthorizationController; }
    }

    private bool IsMilitaryBaseLocation
    {
        get
        {
            // True only when the current location is a MilitaryBaseLocation; any other location
            // type, or null, gives false.
            var location = GameContext.Game.CurrentLocation as MilitaryBaseLocation;
            return location != null;
        }
    }

    private void OnEnable()
    {
        GooglePlayAuthorizationController.LoggedOut += GooglePlayLoginStateChanged;
        GooglePlayAuthorizationController.ConnectSuccessful += GooglePlayLoginStateChanged;
    }

    private void OnDisable()
    {
        GooglePlayAuthorizationController.LoggedOut -= GooglePlayLoginStateChanged;
        GooglePlayAuthorizationController.ConnectSuccessful -= GooglePlayLoginStateChanged;
    }

    public override void InitializeView()
    {
        Initialize();
        RepositionContents();
    }

    protected override void Awake()
    {
        base.Awake();

        googleButtons.ButtonPressed += GoogleButtons_ButtonPressed;
    }

    private void GooglePlayLoginStateChanged(System.EventArgs args)
    {
        UpdateGoogleButtons();
    }

    private void DestroyOldItems()
    {
        // Rows are tracked in loginItemViews so that repeated InitializeView calls replace rows
        // instead of stacking them.
        for (var i = 0; i < loginItemViews.Count; i++)
        {
            var item = loginItemViews[i];
            Destroy(item.gameObject);
        }

        loginItemViews.Clear();
    }

    private void Initialize()
    {
        DestroyOldItems();

        armyRenameView.SetPlayerName(PlayerName);

        if (IsMilitaryBaseLocation)
        {
            foreach (var connection in SocialConnections)
            {
                var view = CreateLoginItemView(connection);
                loginItemViews.Add(view);
            }
        }

        UpdateGoogleButtons();
    }

    private void GoogleButtons_ButtonPressed()
    {
        // Any Google button press closes the whole settings popup.
        PopupManager.HidePopup<PopupSettings>();
    }

    private void UpdateGoogleButtons()
    {
        googleButtons.UpdateGoogleButtonsState();
    }

    private SettingsLoginItemView CreateLoginItemView(SocialConnection socialConnection)
    {
        var loginItem = Instantiate(loginItemViewPrefab);
        // Rows are parented under the tab's table so that RepositionContents lays them out; the
        // transform reset runs after parenting.
        loginItem.transform.parent = TableTransform;
        loginItem.transform.Reset(true);
        loginItem.Initialize(socialConnection);
        return loginItem;
    }
}
