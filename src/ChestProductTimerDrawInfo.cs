/*
 * Draw data for a timed chest's timer whose text is the product's current Description rather than
 * a formatted time.
 */
using Gui;

public sealed class ChestProductTimerDrawInfo : TimerDrawInfo
{
    private readonly TimerChestProduct product;

    public ChestProductTimerDrawInfo(ITimer timer, TimerChestProduct product)
        : base(timer, TimeSpanStringFormat.ShortCoupleTimeComponent)
    {
        this.product = product;
    }

    public override string TimerText
    {
        get { return product.Description; }
    }
}
