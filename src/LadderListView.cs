using System;
using Dranera.PocketTroopers.Common;
using Dranera.Unity;
using Dranera.Unity.Utils;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// View which represents all players of the ladder.
/// </summary>
public sealed class LadderListView : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Prefab of the ladder board item.
    /// </summary>
    [SerializeField]
    private GameObject prefab;

    /// <summary>
    /// Item container.
    /// </summary>
    [SerializeField]
    private UIGrid itemsGrid;

    /// <summary>
    /// Ladder rank.
    /// </summary>
    [SerializeField]
    private UILabel rankLabel;

    /// <summary>
    /// Sprite with current rank crest.
    /// </summary>
    [SerializeField]
    private UISprite rankSprite;

    /// <summary>
    /// Ladder description label.
    /// </summary>
    [SerializeField]
    private UILabel descriptionLabel;

    /// <summary>
    /// Timer label.
    /// </summary>
    [SerializeField]
    private UILabel timerLabel;

    /// <summary>
    /// Show prizes button.
    /// </summary>
    [SerializeField]
    private UIEventButton showPrizesButton;

    /// <summary>
    /// Time tracking field.
    /// </summary>
    private float time;

    /// <summary>
    /// Ladder opponent.
    /// </summary>
    private LadderOpponent ladderOpponent;

    /// <summary>
    /// Remaining time.
    /// </summary>
    private TimeSpan timeRemaining = TimeSpan.Zero;

    #endregion

    #region Notification

    /// <summary>
    /// Occurs when show prizes button is clicked.
    /// </summary>
    public event Action ShowPrizesButtonClicked;

    #endregion

    #region Public methods

    /// <summary>
    /// Setups view.
    /// </summary>
    /// <param name="leaderboardsData"> Leaderboards data. </param>
    /// <param name="opponent"> Ladder opponent. </param>
    public void Initialize(LadderLeaderboardsData leaderboardsData, LadderOpponent opponent)
    {
        // OnEnable may have subscribed the previous opponent, so it is removed before the new one
        // is subscribed.
        if (ladderOpponent != null)
        {
            ladderOpponent.Expire -= Opponent_Expire;
        }

        ladderOpponent = opponent;
        ladderOpponent.Expire += Opponent_Expire;
        timeRemaining = opponent.TimeRemaining;
        SetTimerText(timeRemaining);
        SetLadderDescriptionText(opponent);
        SetRankInfoText(leaderboardsData);
        SetupLeaderboardList(leaderboardsData, opponent.NameLocalizationKey);
    }

    /// <summary>
    /// Setups leaderboard list.
    /// </summary>
    /// <param name="leaderboardsData"> Leaderboards data. </param>
    /// <param name="ladderName"> Ladder name. </param>
    private void SetupLeaderboardList(LadderLeaderboardsData leaderboardsData, string ladderName)
    {
        // The steps run in order: clear the old rows, fill the list and focus the player's row,
        // then lay out the grid.
        ExecutingAction[] actions =
        {
            new FunctionalityAction(ClearList),
            new FunctionalityAction(() => FocusOnItem(FillParticipantsList(leaderboardsData, ladderName))),
            new FunctionalityAction(itemsGrid.Reposition)
        };

        LinearMultyAction.ExecuteSequence(actions);
    }

    /// <summary>
    /// Focuses specified item in panel.
    /// </summary>
    /// <param name="item"> Item to be focused. </param>
    private void FocusOnItem(Transform item)
    {
        UIPanel itemsPanel = NGUITools.FindInParents<UIPanel>(itemsGrid.gameObject);
        UIScrollView itemsScrollView = itemsPanel.GetComponent<UIScrollView>();

        if (item != null)
        {
            itemsGrid.Reposition();
            // Only scrolls when the player is in the list; otherwise the list goes back to the
            // top.
            itemsScrollView.ScrollItemToVerticalCenter(item, 10f);
        }
        else
        {
            itemsScrollView.SetDragAmount(0f, 0f, false);
        }
    }

    #endregion

    #region Monobehaviour callbacks

    /// <summary>
    /// Awake callback.
    /// </summary>
    private void Awake()
    {
        showPrizesButton.Click += ShowPrizesButton_Click;
    }

    /// <summary>
    /// Update callback.
    /// </summary>
    private void Update()
    {
        // Stops at zero. The countdown is local, taking one second off per real second since the
        // last tick.
        if (timeRemaining.TotalSeconds <= 0)
        {
            return;
        }

        // Time.time is compared with the last tick time, so the first tick after enabling can come
        // immediately.
        if (Time.time - time >= 1f)
        {
            time = Time.time;

            timeRemaining = timeRemaining.Subtract(TimeSpan.FromSeconds(1));
            SetTimerText(timeRemaining);
        }
    }

    /// <summary>
    /// OnEnable callback.
    /// </summary>
    private void OnEnable()
    {
        if (ladderOpponent != null)
        {
            ladderOpponent.Expire -= Opponent_Expire;
            ladderOpponent.Expire += Opponent_Expire;
            timeRemaining = ladderOpponent.TimeRemaining;
            SetTimerText(timeRemaining);
            SetLadderDescriptionText(ladderOpponent);
        }
    }

    /// <summary>
    /// OnDisable callback.
    /// </summary>
    private void OnDisable()
    {
        if (ladderOpponent != null)
        {
            ladderOpponent.Expire -= Opponent_Expire;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sets rank info text.
    /// </summary>
    /// <param name="leaderboardsData"> Leaderboards data. </param>
    private void SetRankInfoText(LadderLeaderboardsData leaderboardsData)
    {
        rankSprite.spriteName = leaderboardsData.Rank.ToString();
        rankLabel.text = Loc.GetTranslation("Ranks", leaderboardsData.Rank.ToString());
    }

    /// <summary>
    /// Sets ladder description text.
    /// </summary>
    /// <param name="opponent"> Ladder opponent. </param>
    private void SetLadderDescriptionText(LadderOpponent opponent)
    {
        descriptionLabel.text = opponent.IsInProgress
            ? LocUtils.Ladder.GetLadderShortDescription(opponent.NameLocalizationKey)
            : Loc.GetTranslation("Ladder", "WaitingResults");
    }

    /// <summary>
    /// Sets timer text.
    /// </summary>
    /// <param name="timeSpan"> Time span. </param>
    private void SetTimerText(TimeSpan timeSpan)
    {
        // Reads the field rather than the parameter to decide on "Expired"; all callers pass that
        // same field.
        timerLabel.text = timeRemaining.TotalSeconds > 0
            ? timeSpan.ToShortCoupleTimeComonentString(true)
            : Loc.GetTranslation("Ladder", "Expired");
    }

    /// <summary>
    /// Fills leaderboard data list.
    /// </summary>
    /// <param name="ladderLeaderboardsData"> Leaderboards data. </param>
    /// <param name="ladderName"> Viewing ladder name. </param>
    private Transform FillParticipantsList(LadderLeaderboardsData ladderLeaderboardsData, string ladderName)
    {
        Transform foundListElement = null;
        // Positions are one-based and follow the order of the leaderboard.
        int position = 1;
        foreach (LadderParticipantStats stats in ladderLeaderboardsData.Leaderboard)
        {
            UILadderBoardItem item = CreateParticipantItem(itemsGrid.gameObject);
            item.Initialize(stats, ladderName, position, ladderLeaderboardsData.GetAwardedGroupIndex(position));
            // The row whose id matches the current player is highlighted and returned for
            // focusing; if none matches, null is returned.
            if (stats.PlayerId == GameContext.Game.Player.Id)
            {
                item.Highlight();
                foundListElement = item.transform;
            }

            position++;
        }

        itemsGrid.Reposition();

        return foundListElement;
    }

    /// <summary>
    /// Clears current elements in list.
    /// </summary>
    private void ClearList()
    {
        // Removes every row before a new fill, so a refresh does not add duplicates.
        itemsGrid.transform.DestroyChildren();
    }

    /// <summary>
    /// Creates leaderboard view.
    /// </summary>
    /// <returns> Returns leaderboard view. </returns>
    private UILadderBoardItem CreateParticipantItem(GameObject parent)
    {
        var item = NGUITools.AddChild(parent.gameObject, prefab);
        // The item component sits on the first child of the prefab, not on its root.
        var itemListItem = item.transform.GetChild(0).GetComponent<UILadderBoardItem>();

        return itemListItem;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles opponent expiration event.
    /// </summary>
    /// <param name="opponent"> Ladder opponent. </param>
    private void Opponent_Expire(LadderOpponent opponent)
    {
        SetTimerText(timeRemaining);
        SetLadderDescriptionText(opponent);
    }

    /// <summary>
    /// Handles click on show reward button.
    /// </summary>
    private void ShowPrizesButton_Click()
    {
        OnShowPrizesButtonClicked();
    }

    #endregion

    #region Event invocators

    /// <summary>
    /// Raises ShowPrizesButtonClicked event.
    /// </summary>
    private void OnShowPrizesButtonClicked()
    {
        if (ShowPrizesButtonClicked != null)
        {
            ShowPrizesButtonClicked();
        }
    }

    #endregion
}
