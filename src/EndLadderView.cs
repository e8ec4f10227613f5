using System;
using System.Linq;
using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// View which represents end of ladder mode.
/// </summary>
public class EndLadderView : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Label of the result message.
    /// </summary>
    [SerializeField]
    private UILabel armyNameLabel;

    /// <summary>
    /// Table for the result label and icon.
    /// </summary>
    [SerializeField]
    private UICenterTable resultTable;

    /// <summary>
    /// Ladder position icon.
    /// </summary>
    [SerializeField]
    private UISprite resultIcon;

    /// <summary>
    /// Label of the result message.
    /// </summary>
    [SerializeField]
    private UILabel resultLabel;

    /// <summary>
    /// Reward collect button.
    /// </summary>
    [SerializeField]
    private UIEventButton collectButton;

    /// <summary>
    /// Weapon animation.
    /// </summary>
    [SerializeField]
    private Animation weaponAnimation;

    /// <summary>
    /// View which contains all skill cards.
    /// </summary>
    [SerializeField]
    private SkillsRewardView skillsRewardView;

    /// <summary>
    /// Weapon object.
    /// </summary>
    [SerializeField]
    private GameObject weapon;

    /// <summary>
    /// Prefix for the sprite which indicates that player has ladder reward.
    /// </summary>
    private const string REWARD_INDICATOR_SPRITE_NAME_TEMPLATE = "Ladder{0}p";

    #endregion

    #region Notification

    /// <summary>
    /// Occurs when collect button clicked.
    /// </summary>
    public event Action CollectClick;

    #endregion

    #region Public methods

    #region MonoBehaviour callbacks

    /// <summary>
    /// MonoBehaviour callback.
    /// </summary>
    private void OnEnable()
    {
        // Handlers live only while the view is enabled, so a disabled popup ignores clicks.
        AddEventHandlers();
    }

    /// <summary>
    /// MonoBehaviour callback.
    /// </summary>
    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    #endregion

    /// <summary>
    /// Shows the view.
    /// </summary>
    /// <param name="armyName">Name of the player's army.</param>
    /// <param name="resultPosition">Result position.</param>
    /// <param name="awardedGroupIndex">Awarded group index.</param>
    public void Show(string armyName, int resultPosition, int awardedGroupIndex)
    {
        weaponAnimation.gameObject.SetActive(true);
        weaponAnimation.Play();

        armyNameLabel.text = armyName;

        string descriptionText = Loc.GetTranslation("MilitaryBase", "PopupEndLadderResultText");
        // The position is appended after the translated text, for example "Your position: 3".
        resultLabel.text = string.Format("{0} {1}", descriptionText, resultPosition);

        SetupRewardIndicatorIcon(awardedGroupIndex);

        // Repositioned last, after the icon may have been hidden, so the table centers only the
        // visible parts.
        resultTable.Reposition();
    }

    /// <summary>
    /// Setups reward indicator icon.
    /// </summary>
    /// <param name="awardedGroupIndex">Awarded group index.</param>
    private void SetupRewardIndicatorIcon(int awardedGroupIndex)
    {
        // The zero-based group maps to a one-based sprite name, so group 0 gives "Ladder1p".
        string iconName = string.Format(REWARD_INDICATOR_SPRITE_NAME_TEMPLATE, awardedGroupIndex + 1);
        var spriteNames = resultIcon.atlas.GetListOfSprites();
        // A group with no matching sprite, such as a position without a prize tier, hides the
        // icon.
        if (spriteNames.Contains(iconName))
        {
            resultIcon.gameObject.SetActive(true);
            resultIcon.spriteName = iconName;
        }
        else
        {
            resultIcon.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Adds event handlers.
    /// </summary>
    private void AddEventHandlers()
    {
        collectButton.Click += CollectButton_Click;
        skillsRewardView.SkillPopupOpened += SkillsRewardView_SkillPopupOpened;
        skillsRewardView.SkillPopupClosed += SkillsRewardView_SkillPopupClosed;
    }

    /// <summary>
    /// Removes event handlers.
    /// </summary>
    private void RemoveEventHandlers()
    {
        collectButton.Click -= CollectButton_Click;
        skillsRewardView.SkillPopupOpened -= SkillsRewardView_SkillPopupOpened;
        skillsRewardView.SkillPopupClosed -= SkillsRewardView_SkillPopupClosed;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles collect button click.
    /// </summary>
    private void CollectButton_Click()
    {
        OnCollectClick();
    }

    /// <summary>
    /// Handles popup with card opening.
    /// </summary>
    private void SkillsRewardView_SkillPopupOpened()
    {
        // The weapon is hidden while a skill card popup is open and restored when it closes.
        weapon.SetActive(false);
    }

    /// <summary>
    /// Handles popup with card closing.
    /// </summary>
    private void SkillsRewardView_SkillPopupClosed()
    {
        weapon.SetActive(true);
    }

    #endregion

    #region Event invocators

    /// <summary>
    /// Invokes CollectClick event.
    /// </summary>
    private void OnCollectClick()
    {
        // A local copy of the event, taken before the null check.
        Action handler = CollectClick;
        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
