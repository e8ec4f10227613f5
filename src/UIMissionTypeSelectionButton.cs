/*
 * Base class for the mission-type buttons. Subclasses report their MissionType, fill themselves in
 * Setup from their own settings type and react to clicks in OnClicked. Awake subscribes OnClicked
 * to the button's Click, with no matching unsubscribe. Shared helpers fade the button through its
 * rect's alpha, start or stop the blink animation, and show a hint naming the campaign's current
 * mission and campaign.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public abstract class UIMissionTypeSelectionButton : CacheObject
{
    [SerializeField]
    [Tooltip("Button which handles input on the mission button.")]
    private UIEventButton button;

    [Tooltip("Button main UI rectangle.")]
    [SerializeField]
    private UIRect buttonRect;

    [SerializeField]
    [Tooltip("Object which controls permanent animation of the button.")]
    private UIControlAnimation blinkAnmation;

    [Tooltip("Transparency level for shaded button.")]
    [SerializeField]
    private float shadedTransparency = 0.6f;

    protected UIMissionTypeSelectionButton()
    {
    }

    #region Unity API

    private void Awake()
    {
        button.Click += OnClicked;
    }

    #endregion

    public abstract MissionType MissionType { get; }

    /// <summary>
    /// Set from outside; UIPvpButton copies it into the opponent's battle location during Setup.
    /// </summary>
    public OpponentSelectionLocation MissionLocation { get; set; }

    public abstract void Setup(MissionButtonSettings settings);

    protected void SetEnabledBlinkAnimation(bool isEnabled)
    {
        if (isEnabled)
        {
            blinkAnmation.Play();
        }
        else
        {
            blinkAnmation.Stop();
        }
    }

    protected void SetShadeState(bool isShaded)
    {
        // A shaded button uses shadedTransparency, 0.6 by default; otherwise the alpha is 1, fully
        // opaque.
        buttonRect.alpha = isShaded ? shadedTransparency : 1f;
    }

    protected void ShowComingSoonMissionHint()
    {
        var campaign = GameContext.Game.Player.Campaign;
        string missionName = campaign.CurrentMissionName;
        string campaignName = campaign.Name;
        Singleton<UIHintController>.Instance.ShowHint(
            LocUtils.MilitaryBase.GetPassNextCampaignMissionHint(missionName, campaignName), 
            Color.white);
    }

    protected abstract void OnClicked();
}
