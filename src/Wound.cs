using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Common.Logic;

/// <summary>Represents a soldier's wound.</summary>
public sealed class Wound : Runnable, ICompletableTimer
{
    private readonly GameConfigProvider cfg = new GameConfigProvider();

    /// <summary>Initializes a new instance of the <see cref="Wound" /> class.</summary>
    /// <param name="name">The wound name.</param>
    /// <param name="timer">The timer.</param>
    public Wound(WoundName name, QuickTimer timer)
        : base(timer)
    {
        Name = name;
    }

    /// <summary>Gets the wound name.</summary>
    public WoundName Name { get; private set; }

    public Price PriceToComplete { get { return cfg.GetTimerPriceToComplete(TimeRemaining); } }

    protected override void CompleteProcess()
    {
        // Completing resets the name to W0000, which the soldier treats as unwounded, before the
        // base completion raises ProcessCompleted.
        Name = WoundName.W0000;
        base.CompleteProcess();
    }
}
