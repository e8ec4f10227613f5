/*
 * Owns the notification, rate-me, application-quit and resume-game popups. It gives them one
 * shared PopupsDepthManager, built in Start from this object's fade panel and fade button, and it
 * handles the Escape key. On Escape, an active resume-game popup is hidden first. Otherwise,
 * unless ProgressHUD blocks input, ProcessEscapeTap closes this manager's top popup, then the
 * scene PopupManager's top popup, then steps the current menu screen back, and falls back to the
 * quit confirmation. The Show methods fetch localized text through Loc before showing the popup.
 */
using UnityEngine;

public sealed class CommonPopupManager : PersistentGenericSingleton<CommonPopupManager>
{
    [SerializeField]
    private PopupApplicationQuit applicationQuitPopup;

    [SerializeField]
    private UIPanel fadePanel;

    [SerializeField]
    private UITransparentEventButton fadePanelButton;

    [SerializeField]
    private PopupNotification popupCustomNotification;

    [SerializeField]
    private PopupResumeGame popupResumeGame;

    [SerializeField]
    private PopupRateMe rateMePopup;

    private PopupsDepthManager depthManager;

    public PopupNotification PopupCustomNotification
    {
        get { return popupCustomNotification; }
    }

    public PopupRateMe RateMePopup
    {
        get { return rateMePopup; }
    }

    private MenuScreensController MenuScreensController
    {
        get { return Singleton<MenuScreensController>.Instance; }
    }

#region Methods
    private void Start()
    {
        // The depth manager has to exist before the Initialize calls below, and each popup needs
        // it before its first Show, because Popup.Show registers with the manager it was given.
        depthManager = new PopupsDepthManager(null, fadePanel, fadePanelButton, null);
        this.popupCustomNotification.Initialize(depthManager);
        this.rateMePopup.Initialize(depthManager);
        this.applicationQuitPopup.Initialize(depthManager);
        this.popupResumeGame.Initialize(depthManager);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Resume game is a unique case.
            // Possible could appear in Hud, but popups are out of hud and we need handle it manually.
            if (popupResumeGame.IsActive)
            {
                popupResumeGame.Hide();
            }
            else if (!ProgressHUD.Instance.IsInputBlocked)
            {
                ProcessEscapeTap();
            }
        }
    }
#endregion

    /// <summary>
    /// True when any of the four popups held here reports IsActive; popups owned by the scene
    /// PopupManager are not counted.
    /// </summary>
    public bool IsActiveAtLeastOne()
    {
        return this.RateMePopup.IsActive ||
               this.PopupCustomNotification.IsActive ||
               this.applicationQuitPopup.IsActive ||
               this.popupResumeGame.IsActive;
    }

    /// <summary>
    /// Hides the rate-me, notification and quit popups and leaves the resume-game popup as it is;
    /// the base Popup.Hide does nothing for a popup that is not active.
    /// </summary>
    public void CloseActivePopups()
    {
        this.RateMePopup.Hide();
        this.PopupCustomNotification.Hide();
        this.applicationQuitPopup.Hide();
    }

    public void ShowNoConnectionPopup(System.Action onRetry)
    {
        string title = GetErrorMsgTranslation("NoConnectionTitle");
        string infoMessage = GetErrorMsgTranslation("NoConnectionText");
        string okayButtonText = GetErrorMsgTranslation("NoConnectionButton");

        // onRetry goes into the same argument slot that ShowInfo fills with onClose.
        this.PopupCustomNotification.Show(title, infoMessage, okayButtonText, onRetry, true);
    }

    public void ShowInfo(string title, string infoMessage, string okayButtonText, System.Action onClose = null)
    {
        this.popupCustomNotification.Show(title, infoMessage, okayButtonText, onClose, true);
    }

    public void ShowApllicationQuitPopup()
    {
        string title = Loc.GetTranslation("PopupConfirm", "ApplicationQuitTitle");
        string message = Loc.GetTranslation("PopupConfirm", "ApplicationQuitMessage");

        this.applicationQuitPopup.Setup(title, message);
        this.applicationQuitPopup.Show();
    }

    public void ShowPopupResumeGame()
    {
        this.popupResumeGame.Show();
    }

    private string GetErrorMsgTranslation(string key)
    {
        return Loc.GetTranslation("ErrorMessages", key);
    }

    /// <summary>
    /// Checks run in this order: this manager's popups first, then a battle screen, which goes
    /// straight to the quit confirmation even while a scene popup is open, then the scene
    /// PopupManager's top popup, then the current screen's Back, and with no screen at all the quit
    /// confirmation. Nothing happens when MenuScreensController is missing, or when PopupManager is
    /// missing and the screen is not a battle screen.
    /// </summary>
    private void ProcessEscapeTap()
    {
        Popup topPopup = this.depthManager.TopPopup;

        if (topPopup != null) // for inner popups of the screens (for example leaderboard)
        {
            topPopup.Hide();
        }
        else if (this.MenuScreensController != null)
        {
            MenuScreen screen = this.MenuScreensController.CurrentScreen;
            if (screen is BattleVisualizationScreen)
            {
                ShowApllicationQuitPopup();
            }
            else if (Singleton<PopupManager>.Instance != null)
            {
                Popup popup = PopupManager.TopVisiblePopup;
                if (popup != null)
                {
                    popup.Hide();
                }
                else if (screen != null)
                {
                    screen.Back();
                }
                else
                {
                    ShowApllicationQuitPopup();
                }
            }
        }
    }
}
