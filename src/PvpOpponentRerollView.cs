using System;
using UnityEngine;

/// <summary>
/// The button that asks for another raid opponent: while its countdown runs the button is off and
/// the countdown shows; when it is over the button is on.
/// </summary>
public sealed class PvpOpponentRerollView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Button that asks for another opponent.")]
    private UIEventButton rerollButton;

    [SerializeField]
    [Tooltip("Countdown until another opponent may be asked for.")]
    private TimerView countdownView;

    /// <summary>
    /// Raised when the player asks for another opponent.
    /// </summary>
    public event Action RerollButtonClick;

    private void Awake()
    {
        this.rerollButton.Click += this.RerollButton_Click;
        this.countdownView.CountdownFinished += this.CountdownView_CountdownFinished;
    }

    /// <summary>
    /// Shows the countdown until another opponent may be asked for.
    /// </summary>
    /// <param name="rerollBecomeAvailableCountdown">The countdown.</param>
    public void Setup(ITimer rerollBecomeAvailableCountdown)
    {
        bool canReroll = rerollBecomeAvailableCountdown.TimeRemaining <= TimeSpan.Zero;
        this.rerollButton.isEnabled = canReroll;

        if (canReroll)
        {
            this.countdownView.Hide();
        }
        else
        {
            this.countdownView.Show(rerollBecomeAvailableCountdown, TimeSpanStringFormat.ShortCoupleTimeComponent);
        }
    }

    private void CountdownView_CountdownFinished()
    {
        this.rerollButton.isEnabled = true;
        this.countdownView.Hide();
    }

    private void RerollButton_Click()
    {
        Action handler = this.RerollButtonClick;
        if (handler != null)
        {
            handler();
        }
    }
}
