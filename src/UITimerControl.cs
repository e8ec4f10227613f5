/*
 * A timer row: a label made of prefix text plus time left, a progress bar of time left against the
 * largest time seen, a price on the action button, and about and action clicks re-raised with the
 * control as sender. Each property setter refreshes only the parts that depend on it.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Utils;
using UnityEngine;

public sealed class UITimerControl : MonoBehaviour
{
    [SerializeField]
    private UITransparentEventButton aboutButton;
    
    [SerializeField]
    private UIEventButton actionButton;
   
    [SerializeField]
    private UISlider progress;
    
    [SerializeField]
    private UILabel textLabel;
    
    [SerializeField]
    private UILabel buttonPriceLabel;
    
    [SerializeField]
    private UILabel buttonPriceIcon;
    
    private Money price;
    private string labelText;
    private TimeSpan timeLeft;
    private TimeSpan totalTime;

    /// <summary>
    /// Both events start as empty delegates, so raising them with no subscribers does not throw.
    /// </summary>
    public event Action<UITimerControl> AboutClick = delegate { };
    public event Action<UITimerControl> ActionClick = delegate { };

    public Money ActionPrice
    {
        get
        {
            return price;
        }
        set
        {
            price = value;
            UpdateActionPrice();
        }
    }
    
    public string LabelText
    {
        get
        {
            return labelText;
        }
        set
        {
            labelText = value;
            UpdateLabelText();
        }
    }
    
    public TimeSpan TimeLeft
    {
        get
        {
            return timeLeft;
        }
        set
        {
            timeLeft = value;
            // The total is raised before UpdateProgress, so time left never exceeds it and
            // progress does not drop below zero.
            if (timeLeft > totalTime)
            {
                totalTime = timeLeft;
            }
            UpdateProgress();
            UpdateLabelText();
        }
    }

    private TimeSpan TotalTime
    {
        get
        {
            return totalTime;
        }
        set
        {
            totalTime = value;
            UpdateProgress();
        }
    }

    #region UnityMessages
    
    private void Start()
    {
        aboutButton.Click += AboutButton_Click;
        actionButton.Click += ActionButton_Click;
    }

    #endregion // UnityMessages
    
    #region Children

    private void UpdateActionPrice()
    {
        // If both amounts are positive, the Virtual branch runs second and wins; if neither is,
        // the labels keep their earlier text.
        if (price.Real > 0)
        {
            buttonPriceIcon.text = "@@";
            buttonPriceLabel.text = price.Real.ToString();
        }

        if (price.Virtual > 0)
        {
            buttonPriceIcon.text = "$$";
            buttonPriceLabel.text = price.Virtual.ToString();
        }
    }

    private void UpdateLabelText()
    {
        // TimeLeft is read when the label text or TimeLeft is set.
        textLabel.text = string.Format("{0}{1}", labelText, TimeLeft.ToShortCoupleTimeComonentString());
    }

    private void UpdateProgress()
    {
        // Computed as 1 minus left divided by total, where total is the largest TimeLeft set.
        // For example, 10 minutes total with 5 left gives 0.5. A zero total gives 0.
        var progress = TotalTime.TotalMilliseconds > 0
            ? 1d - TimeLeft.TotalMilliseconds/TotalTime.TotalMilliseconds
            : 0d;
        
        this.progress.value = (float) progress;
    }
    
    #endregion // Children

    #region Event’s behavior

    private void ActionButton_Click()
    {
        OnActionClick(this);
    }

    private void AboutButton_Click()
    {
        OnAboutClick(this);
    }

    /// <summary>
    /// The control passes itself, so one handler can serve several timer rows.
    /// </summary>
    private void OnActionClick(UITimerControl sender)
    {
        ActionClick(sender);
    }

    private void OnAboutClick(UITimerControl sender)
    {
        AboutClick(sender);
    }
    
    #endregion // Event’s behavior
}
