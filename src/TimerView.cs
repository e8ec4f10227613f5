using System;
using UnityEngine;

/// <summary>
/// Writes a countdown into a label every frame and tells when the time is over.
/// </summary>
public class TimerView : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Label the countdown is written into.")]
    private UILabel timerLabel;

    [SerializeField]
    [Tooltip("Object shown while a countdown is shown; the view's own object when empty.")]
    private GameObject viewRoot;

    private ITimerDrawInfo drawInfo;
    private bool isCountdownFinished;

    /// <summary>
    /// Raised once when the shown countdown reaches zero.
    /// </summary>
    public event Action CountdownFinished;

    /// <summary>
    /// Gets a value indicating whether a countdown is shown.
    /// </summary>
    public bool IsShown
    {
        get { return this.drawInfo != null; }
    }

    /// <summary>
    /// Gets or sets the label the countdown is written into.
    /// </summary>
    protected UILabel TimerLabel
    {
        get { return this.timerLabel; }
        set { this.timerLabel = value; }
    }

    private GameObject ViewRoot
    {
        get { return this.viewRoot != null ? this.viewRoot : this.gameObject; }
    }

    /// <summary>
    /// Shows the time left of the timer in the format; with no timer (nothing counts down, such as
    /// an empty storage's first expiring item) the view is hidden.
    /// </summary>
    /// <param name="timer">The countdown, or null.</param>
    /// <param name="format">The way the time is written.</param>
    public void Show(ITimer timer, TimeSpanStringFormat format)
    {
        if (timer == null)
        {
            this.Hide();
            return;
        }

        this.Show(new TimerDrawInfo(timer, format));
    }

    /// <summary>
    /// Shows the countdown as the draw info tells.
    /// </summary>
    /// <param name="info">What to write.</param>
    public void Show(ITimerDrawInfo info)
    {
        if (info == null)
        {
            throw new ArgumentNullException("info");
        }

        this.drawInfo = info;
        // A countdown that is over already when shown raises nothing.
        this.isCountdownFinished = info.TimerRemainingTime <= TimeSpan.Zero;
        this.ViewRoot.SetActive(true);
        this.Redraw(true);
    }

    /// <summary>
    /// Stops the countdown and hides the view.
    /// </summary>
    public void Hide()
    {
        this.drawInfo = null;
        this.ViewRoot.SetActive(false);
    }

    protected virtual void Update()
    {
        if (this.drawInfo == null)
        {
            return;
        }

        this.Redraw(false);

        if (!this.isCountdownFinished && this.drawInfo.TimerRemainingTime <= TimeSpan.Zero)
        {
            this.isCountdownFinished = true;
            this.OnCountdownFinished();
        }
    }

    /// <summary>
    /// Writes the countdown into the label when its text changed, or always when forced.
    /// </summary>
    protected void Redraw(bool isForced)
    {
        if (this.drawInfo == null)
        {
            return;
        }

        bool isTextChanged = this.drawInfo.IsTextChanged;
        if ((isTextChanged || isForced) && this.timerLabel != null)
        {
            this.timerLabel.text = this.drawInfo.TimerText;
        }
    }

    private void OnCountdownFinished()
    {
        Action handler = this.CountdownFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
