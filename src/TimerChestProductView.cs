/*
 * Extends the chest view with a countdown. Initialize requires a TimerChestProduct and hands its
 * timer and product to UITimerView through a ChestProductTimerDrawInfo. When the countdown
 * finishes, UpdateView runs again, so subclasses such as the limited paid chest view can refresh
 * their lock state.
 */
using UnityEngine;

public abstract class TimerChestProductView : ChestProductView
{
    [SerializeField]
    [Tooltip("Script responsible for visualization of countdown of shop product's timer.")]
    private UITimerView timerView;

    protected UITimerView TimerView
    {
        get { return timerView; }
    }

    protected override void Awake()
    {
        // base.Awake must run first so that the info button click stays wired.
        base.Awake();
        timerView.CountdownFinished += TimerView_CountdownFinished;
    }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);
        // Initialize requires a TimerChestProduct; any other product type makes this cast throw
        // InvalidCastException.
        var timerChestProduct = (TimerChestProduct)product;
        Initialize(timerChestProduct);
    }

    private void Initialize(TimerChestProduct timerChestProduct)
    {
        var timer = timerChestProduct.Timer;
        var info = new ChestProductTimerDrawInfo(timer, timerChestProduct);
        timerView.Show(info);
    }

    private void TimerView_CountdownFinished()
    {
        UpdateView();
    }
}
