using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Controls ladder leaderboard UI.
/// </summary>
public class LadderBoardPresenter : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// LadderBoard UI view reference.
    /// </summary>
    [SerializeField]
    private LadderBoardView ladderBoardView;

    /// <summary>
    /// Ladder opponent.
    /// </summary>
    private LadderOpponent opponent;

    #endregion

    #region Properties

    #region Model

    /// <summary>
    /// Gets authorization controller.
    /// </summary>
    private AuthorizationController AuthorizationController
    {
        get { return GameContext.Game.AuthorizationController; }
    }

    #endregion

    #endregion

    #region Public methods

    /// <summary>
    /// Activates presenter.
    /// </summary>
    /// <param name="opponent"> Ladder opponent which leaderboard data should be shown. </param>
    public void Activate(LadderOpponent opponent)
    {
        this.opponent = opponent;

        // The data is requested again after every successful login until the presenter is
        // deactivated.
        AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
        GetLeaderboards();
    }

    /// <summary>
    /// Deactivates presenter.
    /// </summary>
    public void Deactivate()
    {
        AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
    }

    /// <summary>
    /// Gets leaderboards data.
    /// </summary>
    private void GetLeaderboards()
    {
        // The progress indicator is shown and the view cleared until the data arrives.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        ladderBoardView.ResetViewState();

        // Subscribed before the request is sent, so a result raised synchronously is still caught.
        opponent.LeaderboardsLoaded += Opponent_LeaderboardsLoaded;
        opponent.RequestLeaderboard();
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Handles opponent leaderboards load event.
    /// </summary>
    /// <param name="leaderboardsData"> Loaded leaderboards data. </param>
    private void Opponent_LeaderboardsLoaded(LadderLeaderboardsData leaderboardsData)
    {
        // One-shot: the handler removes itself so that each request is handled once.
        opponent.LeaderboardsLoaded -= Opponent_LeaderboardsLoaded;
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();

        ladderBoardView.Initialize(leaderboardsData, opponent);
    }

    /// <summary>
    /// Handles login.
    /// </summary>
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        GetLeaderboards();
    }

    #endregion
}
