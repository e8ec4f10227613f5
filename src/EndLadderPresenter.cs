using System;
using System.Collections;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Popup shown at the end of a ladder season. Setup must run before Show, because Show reads the
/// stored values.
/// </summary>
public sealed class EndLadderPresenter : MonoBehaviour
{
    #region Events

    /// <summary>
    /// Occurs when reward is collected.
    /// </summary>
    public event Action CollectReward;

    #endregion

    #region Fields

    /// <summary>
    /// Reward mono view.
    /// </summary>
    [SerializeField]
    private RewardView rewardView;

    /// <summary>
    /// End ladder mono view.
    /// </summary>
    [SerializeField]
    private EndLadderView endLadderView;

    /// <summary>
    /// Dimming background sprite.
    /// </summary>
    [SerializeField]
    private UISprite dimmingSprite;

    /// <summary>
    /// Earned reward for an end ladder.
    /// </summary>
    private PlayerReward reward;

    /// <summary>
    /// Current player's army name.
    /// </summary>
    private string armyName;

    /// <summary>
    /// Current ladder result position.
    /// </summary>
    private int ladderResultPosition;

    /// <summary>
    /// Current ladder result awarded group index.
    /// </summary>
    private int ladderRewardGroupIndex;

    /// <summary>
    /// Time needed for dimming to complete max opacity.
    /// </summary>
    [SerializeField]
    private float backgroundFadeTime = 0.3f;

    /// <summary>
    /// Background dimming sprite max opacity level.
    /// </summary>
    [SerializeField]
    private float maxBackgroundOpacityLevel = 0.8f;

    #endregion

    #region Properties

    #region Model

    /// <summary>
    /// Gets curernt player.
    /// </summary>
    private Player Player
    {
        get { return GameContext.Game.Player; }
    }

    #endregion

    #endregion

    #region MonoBehaviour methods

    /// <summary>
    /// Starts callback.
    /// </summary>
    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so exactly one handler is attached for the
        // object's lifetime.
        endLadderView.CollectClick += EndLadderView_CollectClick;
    }

    /// <summary>
    /// OnDestroy callback.
    /// </summary>
    private void OnDestroy()
    {
        endLadderView.CollectClick -= EndLadderView_CollectClick;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Shows popup.
    /// </summary>
    public void Show()
    {
        // The fade runs as a coroutine, so it needs this object to be active.
        StartCoroutine(FadeCoroutine(backgroundFadeTime, maxBackgroundOpacityLevel));
        endLadderView.Show(armyName, ladderResultPosition, ladderRewardGroupIndex);
        // The raw reward is stored and multiplied on display; applying the multiplier again before
        // storing it would double it.
        PlayerReward multipliedPlayerReward = Player.RevenueMultiplier.MultiplyReward(reward);
        rewardView.Show(multipliedPlayerReward, true);
    }

    /// <summary>
    /// Setups view.
    /// </summary>
    public void Setup(string armyName, int resultPosition, int awardedGroupIndex, PlayerReward reward)
    {
        this.armyName = armyName;
        this.ladderResultPosition = resultPosition;
        this.ladderRewardGroupIndex = awardedGroupIndex;
        this.reward = reward;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Fades background dimming sprite.
    /// </summary>
    /// <param name="duration"> Duration.</param>
    /// <param name="maxOpacity"> Max opacity level.</param>
    private IEnumerator FadeCoroutine(float duration, float maxOpacity)
    {
        float timePassed = 0f;
        // Alpha rises linearly to the maximum over the given time. With the defaults, after 0.15 s
        // it is 0.4 of 0.8.
        while (timePassed <= duration)
        {
            dimmingSprite.alpha = Mathf.Lerp(0f, maxOpacity, timePassed / duration);

            timePassed += Time.deltaTime;

            yield return null;
        }

        // Sets the exact maximum, because the last frame of the loop lands below the full time.
        dimmingSprite.alpha = maxOpacity;
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles on collect click.
    /// </summary>
    private void EndLadderView_CollectClick()
    {
        // The collect animation starts before listeners are told, so it begins while the popup is
        // still open.
        VisulaizeRewardCollect();
        OnCollectReward();
    }

    /// <summary>
    /// Visualize reward collect.
    /// </summary>
    private void VisulaizeRewardCollect()
    {
        var rewardCollectVisualizationSettings = rewardView.GetRewardCollectVisualizationSettings();
        // Uses the same multiplied amount that Show displays.
        var multipliedPlayerReward = Player.RevenueMultiplier.MultiplyReward(reward);
        LazyPersistentSingleton<RewardCollectVisualization>.Instance.VisualizeCollect(multipliedPlayerReward, rewardCollectVisualizationSettings);
    }

    #endregion

    #region Event invocators

    /// <summary>
    /// Invokes CollectReward event.
    /// </summary>
    private void OnCollectReward()
    {
        // Copied to a local so that a handler removed on another thread cannot null it between the
        // check and the call.
        Action handler = CollectReward;
        if (handler != null)
        {
            handler();
        }
    }

    #endregion
}
