using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using System.Collections.Generic;

/// <summary>Represents training process.</summary>
public sealed class Training : Runnable, ICompletableTimer
{
    private readonly GameConfigProvider cfg = new GameConfigProvider();

    public Training(QuickTimer timer, int currentTrainingLevel)
        : base(timer)
    {
        // The active flag comes from the timer's state at construction time. After that, only
        // completion clears it.
        IsActive = timer.IsStarted;
        CurrentTrainingLevel = currentTrainingLevel;
    }

    /// <summary>Gets a value indicating whether training process is active.</summary>
    public bool IsActive { get; private set; }

    /// <summary>Gets the current training level.</summary>
    public int CurrentTrainingLevel { get; set; }

    /// <summary>Gets the next training level.</summary>
    public int NextTrainingLevel
    {
        // With CurrentTrainingLevel 3, the next level is 4.
        get { return CurrentTrainingLevel + 1; }
    }

    /// <summary>Gets a value indicating whether training is at max level.</summary>
    public bool IsMaxLevel
    {
        get
        {
            int max = cfg.GetMaxTrainingLevel();
            // Levels at or above the configured maximum count as max.
            return CurrentTrainingLevel >= max;
        }
    }

    public IDictionary<BaseParameter, int> ParametersDistribution { get; set; }

    /// <summary>
    /// The price is recomputed from the remaining time on each read.
    /// </summary>
    public Price PriceToComplete { get { return cfg.GetTimerPriceToComplete(TimeRemaining); } }

    protected override void CompleteProcess()
    {
        IsActive = false;
        base.CompleteProcess();
    }
}
