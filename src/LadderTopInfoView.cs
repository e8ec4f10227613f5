using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// View which represents ladder results.
/// </summary>
public class LadderTopInfoView : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Ladder description.
    /// </summary>
    [SerializeField]
    private UILabel eventDescription;

    /// <summary>
    /// Label with reward pool description.
    /// </summary>
    [SerializeField]
    private UILabel rewardsTitle;

    /// <summary>
    /// Hall of fame button.
    /// </summary>
    [SerializeField]
    private UIEventButton hofButton;

    /// <summary>
    /// Ladder result item prefab.
    /// </summary>
    [SerializeField]
    private UILadderResultItem[] viewItems;

    /// <summary>
    /// Button for closing the view.
    /// </summary>
    [SerializeField]
    private UIEventButton backButton;

    #endregion

    #region Notification

    /// <summary>
    /// Occurs when back button is clicked.
    /// </summary>
    public event Action BackButtonClicked;

    #endregion

    #region Monobehaviour callbacks

    /// <summary>
    /// Awake callback.
    /// </summary>
    private void Awake()
    {
        hofButton.Click += HofButton_Click;
        backButton.Click += BackButton_Click;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Setups view items for the current ladder.
    /// </summary>
    public void Initialize(LadderLeaderboardsData data, LadderOpponent opponent)
    {
        foreach (UILadderResultItem viewItem in viewItems)
        {
            viewItem.gameObject.SetActive(false);
        }

        var positionFrom = 0;
        // Counts the tiers that have a slot; groups beyond the number of slots are skipped.
        var katusha = 0;
        foreach (var prize in data.DistributedLadderAwardedGroups)
        {
            if (katusha < viewItems.Length)
            {
                viewItems[katusha].gameObject.SetActive(true);
                viewItems[katusha].Initialize(prize.Value, katusha, positionFrom, prize.Key);
                // Each tier starts one position after the key of the previous tier, the first from
                // 0. For example, keys 2 and 9 give the ranges 0 to 2 and 3 to 9.
                positionFrom = prize.Key + 1;
                ++katusha;
            }
        }

        eventDescription.text = LocUtils.Ladder.GetLadderLongDescription(opponent.NameLocalizationKey);
        rewardsTitle.text = Loc.GetTranslation("Ladder", "RewardsTitle");
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles Hall of Fame button click.
    /// </summary>
    private void HofButton_Click()
    {
        // The URL is read from the localization table, so it can differ by language.
        Application.OpenURL(Loc.GetTranslation("Ladder", "Ladder_hof_url"));
    }

    /// <summary>
    /// Handles Back button click.
    /// </summary>
    private void BackButton_Click()
    {
        OnBackButtonClicked();
    }

    #endregion

    #region Event invocators

    /// <summary>
    /// Raises BackButtonClicked event.
    /// </summary>
    private void OnBackButtonClicked()
    {
        if (BackButtonClicked != null)
        {
            BackButtonClicked();
        }
    }

    #endregion
}
