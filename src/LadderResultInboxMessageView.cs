using System.Globalization;
using UnityEngine;

/// <summary>
/// Inbox view for message representing ladder result.
/// </summary>
public sealed class LadderResultInboxMessageView : InboxMessageView
{
    #region Constants

    /// <summary>
    /// Filled with the ladder name key, so the atlas needs a sprite called "Icon" plus that key.
    /// </summary>
    private const string ICON_SPRITE_NAME_TEMPLATE = "Icon{0}";

    #endregion

    #region Fields

    /// <summary>
    /// Label with ladder description.
    /// </summary>
    [SerializeField]
    private UILabel ladderDiscriptionLabel;

    /// <summary>
    /// Level of the ladder.
    /// </summary>
    [SerializeField]
    private UILabel ladderLevelLabel;

    /// <summary>
    /// Ladder icon in the header.
    /// </summary>
    [SerializeField]
    private UISprite ladderIcon;

    /// <summary>
    /// Ladder name label.
    /// </summary>
    [SerializeField]
    private UILabel ladderNameLabel;

    /// <summary>
    /// Item number label.
    /// </summary>
    [SerializeField]
    private UILabel numberLabel;

    /// <summary>
    /// Button opening ladder result pop-up.
    /// </summary>
    [SerializeField]
    private UIEventButton resultButton;

    /// <summary>
    /// Local reference to inbox view.
    /// </summary>
    private InboxView inboxView;

    /// <summary>
    /// Ladder name fitting width.
    /// </summary>
    [SerializeField]
    private int nameMaxSize = 386;

    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// Monobehaviour callback.
    /// </summary>
    private void Start()
    {
        // Subscribed in Start, so a click before the first frame of the object is not handled.
        resultButton.Click += ResultButton_Click;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Initializes view object.
    /// </summary>
    /// <param name="inboxView"> View of the inbox. </param>
    /// <param name="inboxMessage"> Inbox message. </param>
    public override void Initialize(InboxView inboxView, InboxMessage inboxMessage)
    {
        // The base call comes first so that Message holds this message before the rest of setup
        // reads it.
        base.Initialize(inboxMessage);

        this.inboxView = inboxView;

        // The cast throws if the inbox hands this view any message type other than a ladder
        // result.
        LadderResultInboxMessage message = (LadderResultInboxMessage)inboxMessage;
        string ladderDescriptionTemplateKey = Loc.GetTranslation("Ladder", "LadderDescription");
        string ladderName = Loc.GetTranslation("Ladder", message.Name);
        // The localized template takes the finish time as its only argument, {0}.
        string discription = string.Format(ladderDescriptionTemplateKey, message.FinishedAtTime);
        // Built from the untranslated name key, so the sprite name stays the same in every
        // language.
        string iconSpriteName = string.Format(ICON_SPRITE_NAME_TEMPLATE, message.Name);

        InitializeView(message.Level, ladderName, discription, iconSpriteName);
    }

    /// <summary>
    /// Sets inbox item number.
    /// </summary>
    /// <param name="index"> Message index. </param>
    /// <returns> Returns true in case of success. </returns>
    public override bool TrySetIndex(int index)
    {
        // The parity of the index sets the alternating row background.
        IsEven = index % 2 == 0;
        numberLabel.text = index.ToString(CultureInfo.InvariantCulture);

        return true;
    }

    /// <summary>
    /// Handles messages action.
    /// </summary>
    protected override void HandleActionApplied()
    {
        // Only a plain Refresh here, unlike the social login view, which asks for a FullRefresh.
        inboxView.Refresh();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Initializes inbox message view.
    /// </summary>
    /// <param name="level"> Ladder level number. </param>
    /// <param name="ladderName"> Ladder name. </param>
    /// <param name="discription"> Ladder description. </param>
    /// <param name="iconSpriteName"> Ladder icon name. </param>
    private void InitializeView(int level, string ladderName, string discription, string iconSpriteName)
    {
        ladderLevelLabel.text = level.ToString(CultureInfo.InvariantCulture);
        ladderDiscriptionLabel.text = discription;
        ladderNameLabel.text = ladderName;
        ladderIcon.spriteName = iconSpriteName;
        ladderIcon.MakePixelPerfect();

        // The width is read after the text is set, so it holds the width of the new name. Only
        // names wider than the limit are shrunk and clamped; shorter ones keep their own width.
        if (ladderNameLabel.width > nameMaxSize)
        {
            ladderNameLabel.overflowMethod = UILabel.Overflow.ShrinkContent;
            ladderNameLabel.width = nameMaxSize;
        }
    }

    /// <summary>
    /// Handles click on the ladder result button.
    /// </summary>
    private void ResultButton_Click()
    {
        LadderResultInboxMessage message = (LadderResultInboxMessage)Message;
        // The callback runs only once the popup reports that the reward was collected.
        PopupManager.ShowLadderResult(message.Position, message.AwardedGroupIndex, message.Reward, RewardCollectedEventHandler);
    }

    /// <summary>
    /// Handles reward collection.
    /// </summary>
    private void RewardCollectedEventHandler()
    {
        // The row is hidden before the action is applied, so it is already gone when the inbox
        // refreshes.
        gameObject.SetActive(false);
        ApplyAction();
    }

    #endregion
}
