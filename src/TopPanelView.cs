/*
 * Holds the top panel's widgets: three resource indicators, the shop, settings and player-info
 * buttons, name, rating and rank labels, and three VIP badges. Awake turns button clicks into the
 * three public events that the presenter handles. The player-info button is enabled only when the
 * army is not empty and the current location is the military base; this is checked on enable and
 * in SetEnableInput.
 */
using Dranera.PocketTroopers.Common;
using System;
using System.Globalization;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class TopPanelView : UIWidgetContainer
{
    #region fields
    [SerializeField]
    private ResourceIndicator starsIndicator;
    [SerializeField]
    private ResourceIndicator cashIndicator;
    [SerializeField]
    private ResourceIndicator goldIndicator;
    [SerializeField]
    [Tooltip("Action button, which leads to settings screen.")]
    private UIEventButton settingsButton;
    [SerializeField]
    [Tooltip("Action button, which leads to coins shop.")]
    private UIEventButton coinsButton;
    [SerializeField]
    [Tooltip("Action button, which leads to cash shop.")]
    private UIEventButton cashButton;
    [SerializeField]
    [Tooltip("Action button, which leads to skill points shop.")]
    private UIEventButton skillButton;
    [SerializeField]
    private UIEventButton playerInfoButton;

    [SerializeField]
    private UILabel armyNameLabel;
    [SerializeField]
    private UILabel armyRating;
    [SerializeField]
    private UISprite rankIcon;

    [SerializeField]
    private GameObject normalPlayerBadge;
    [SerializeField]
    private GameObject vipPlayerBadge;
    [SerializeField]
    private GameObject vipOneDayLeftPlayerBadge;
    [SerializeField]
    private UILabel vipOneDayLeftlabel;

    #endregion
    #region events

    public event Action SettingsButtonTap;

    public event Action<PlayerResourceType> ResourceButtonTap;

    public event Action PlayerInfoButtonTap;

    #endregion
    #region unity

    private void Awake()
    {
        this.settingsButton.Click += this.OnSettingsButtonTap;
        this.coinsButton.Click += this.CoinsButton_Click;
        this.cashButton.Click += this.CashButton_Click;
        this.skillButton.Click += this.SkillButton_Click;
        this.playerInfoButton.Click += this.PlayerInfoButton_Click;
    }

    private void OnEnable()
    {
        this.playerInfoButton.isEnabled = IsLeaderboarsAvailable();
    }
    #endregion
    #region public

    /// <summary>
    /// Gold goes to goldIndicator, Cash to cashIndicator and SkillPoints to starsIndicator; any
    /// other resource type is ignored.
    /// </summary>
    public void SetResourceValue(PlayerResourceType resource, int amount, bool playFx = false)
    {
        switch (resource)
        {           
            case PlayerResourceType.Cash:
                this.cashIndicator.SetValue(amount, playFx);
                break;
            case PlayerResourceType.Gold:
                this.goldIndicator.SetValue(amount, playFx);
                break;
            case PlayerResourceType.SkillPoints:
                this.starsIndicator.SetValue(amount, playFx);
                break;
        }
    }

    public void SetEnableInput(bool isEnabled)
    {
        this.settingsButton.isEnabled = isEnabled;
        this.skillButton.isEnabled = isEnabled;
        this.cashButton.isEnabled = isEnabled;
        this.coinsButton.isEnabled = isEnabled;
        // Even when input is enabled, the player-info button stays disabled unless leaderboards
        // are available.
        this.playerInfoButton.isEnabled = isEnabled && this.IsLeaderboarsAvailable();
    }

    public void UpdatePlayerStatusLabel(string playerName, int rating, PlayerRank rank)
    {
        this.armyNameLabel.text = playerName;
        // Invariant culture keeps the rating's digits the same in every locale.
        this.armyRating.text = rating.ToString(CultureInfo.InvariantCulture);
        this.SetRankIcon(rank);
    }

    public void UpdatePlayerVipBadge(bool isVipActive, bool isVipMoreThanOneDayLeft)
    {
        // All three badges are cleared first, so exactly one ends up active.
        this.normalPlayerBadge.SetActive(false);
        this.vipPlayerBadge.SetActive(false);
        this.vipOneDayLeftPlayerBadge.SetActive(false);
        
        if (isVipActive)
        {
            if (isVipMoreThanOneDayLeft)
            {
                this.vipPlayerBadge.SetActive(true);
            }
            else
            {
                this.vipOneDayLeftPlayerBadge.SetActive(true);
                // The label is built from a fixed one-day span, not from the subscription's actual
                // remaining time.
                this.vipOneDayLeftlabel.text = TimeSpan.FromDays(1).ToShortCoupleTimeComonentString(true);
            }
        }
        else
        {
            this.normalPlayerBadge.SetActive(true);
        }
    }

    #endregion 
    #region private

    private bool IsLeaderboarsAvailable()
    {
        return GameContext.Game.Player.Army.IsEmpty == false && GameContext.Game.CurrentLocation is MilitaryBaseLocation;
    }

    private void SetRankIcon(PlayerRank rank)
    {
        // Trim strips the characters 1, 2 and 3 from both ends of the enum name, so a name such as
        // Name2 selects sprite Name.
        this.rankIcon.spriteName = rank.ToString().Trim('1', '2', '3');

        // If the atlas has no sprite with that name, the icon falls back to the Private sprite.
        if (!this.rankIcon.atlas.spriteList.Contains(this.rankIcon.GetAtlasSprite()))
        {
            this.rankIcon.spriteName = "Private";
        }
    }
    
    private void CoinsButton_Click()
    {
        this.OnResourceButtonTap(PlayerResourceType.Gold);
    }

    private void CashButton_Click()
    {
        this.OnResourceButtonTap(PlayerResourceType.Cash);
    }

    private void SkillButton_Click()
    {
        this.OnResourceButtonTap(PlayerResourceType.SkillPoints);
    }

    private void PlayerInfoButton_Click()
    {
        this.OnPlayerInfoButtonTap();
    }

    private void OnSettingsButtonTap()
    {
        if (this.SettingsButtonTap != null)
        {
            this.SettingsButtonTap();
        }
    }

    private void OnResourceButtonTap(PlayerResourceType resourceType)
    {
        var handler = this.ResourceButtonTap;
        if (handler != null)
        {
            handler(resourceType);
        }
    }

    private void OnPlayerInfoButtonTap()
    {
        var handler = this.PlayerInfoButtonTap;
        if (handler != null)
        {
            handler();
        }
    }
    #endregion
}
