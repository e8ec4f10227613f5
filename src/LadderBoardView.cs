using UnityEngine;

/// <summary>
/// Menu view for the ladder.
/// </summary>
public class LadderBoardView : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Same naming scheme as the inbox ladder icon, "Icon" plus the ladder name key.
    /// </summary>
    private const string ICON_SPRITE_NAME_TEMPLATE = "Icon{0}";

    #endregion

    #region Fields

    /// <summary>
    /// View with ladder opponent list.
    /// </summary>
    [SerializeField]
    private LadderListView ladderListView;

    /// <summary>
    /// Top description of the ladder board mode.
    /// </summary>
    [SerializeField]
    private LadderTopInfoView ladderTopInfoView;

    /// <summary>
    /// Label with ladder name.
    /// </summary>
    [SerializeField]
    private UILabel titleLabel;

    /// <summary>
    /// Header icon.
    /// </summary>
    [SerializeField]
    private GameObject headerIcon;

    /// <summary>
    /// Back button.
    /// </summary>
    [SerializeField]
    private GameObject backButton;

    /// <summary>
    /// Ladder icon in the header.
    /// </summary>
    [SerializeField]
    private UISprite ladderIcon;

    #endregion

    #region Monobehaviour callbacks

    /// <summary>
    /// Awake callback.
    /// </summary>
    private void Awake()
    {
        ladderListView.ShowPrizesButtonClicked += LadderListView_ShowPrizesButtonClicked;
        ladderTopInfoView.BackButtonClicked += LadderTopInfoView_BackButtonClicked;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes view with leaderboards data.
    /// </summary>
    /// <param name="leaderboardsData"> Ladder leaderboards data. </param>
    /// <param name="opponent"> Ladder opponent. </param>
    public void Initialize(LadderLeaderboardsData leaderboardsData, LadderOpponent opponent)
    {
        // The sprite name is built from the key, not from the translated title.
        ladderIcon.spriteName = string.Format(ICON_SPRITE_NAME_TEMPLATE, opponent.NameLocalizationKey);
        ladderIcon.MakePixelPerfect();

        titleLabel.text = Loc.GetTranslation("Ladder", opponent.NameLocalizationKey);

        // Always starts on the list page with the prize panel closed.
        SetupViews(false);
        ladderListView.Initialize(leaderboardsData, opponent);
        ladderTopInfoView.Initialize(leaderboardsData, opponent);
    }

    /// <summary>
    /// Resets view to initial state.
    /// </summary>
    public void ResetViewState()
    {
        SetupViews(false);
        titleLabel.text = string.Empty;
        // The list is hidden while loading, even though SetupViews(false) has just shown it.
        ladderListView.gameObject.SetActive(false);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Inits view.
    /// </summary>
    /// <param name="infoVisible"> Is visible. </param>
    private void SetupViews(bool infoVisible)
    {
        // The list and the prize info are mutually exclusive, and the header icon and back button
        // swap along with them.
        ladderListView.gameObject.SetActive(!infoVisible);
        ladderTopInfoView.gameObject.SetActive(infoVisible);

        headerIcon.SetActive(!infoVisible);
        backButton.SetActive(infoVisible);
    }

    /// <summary>
    /// Handles back button clicked event.
    /// </summary>
    private void LadderTopInfoView_BackButtonClicked()
    {
        SetupViews(false);
    }

    /// <summary>
    /// Handles showing prizes button clicked event.
    /// </summary>
    private void LadderListView_ShowPrizesButtonClicked()
    {
        SetupViews(true);
    }

    #endregion
}
