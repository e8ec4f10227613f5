/*
 * Displays a paid chest that is locked while its timer still has time left. While locked, it shows
 * the lock root, hides the price and discount, draws the countdown into the locked label and
 * replaces the description with a locked message. Once the timer reaches zero, it shows the price
 * and discount again and draws the timer into the description label. Trying to buy while locked
 * shows a hint with the remaining time instead of the base cannot-cover-price dialog.
 */
using System;
using UnityEngine;

public sealed class LimitedPaidChestProductView : TimerChestProductView
{
    [Tooltip("Label, indicating the value timer when product locked.")]
    [SerializeField]
    private UILabel lockedValueLabel;
    [SerializeField, Tooltip("Lock root object.")]
    private GameObject lockObjectRoot;

    private bool IsTimerInProgress
    {
        get
        {
            var timerChestProduct = (TimerChestProduct)Product;
            // Only a strictly positive remaining time counts as locked; zero or a negative value
            // unlocks the chest.
            return timerChestProduct.Timer.TimeRemaining > TimeSpan.Zero;
        }
    }

    public override void UpdateView()
    {
        base.UpdateView();
        // The discount is shown only when the chest is unlocked, which is the opposite of the lock
        // state set on the next line.
        SetDiscountEnabled(!IsTimerInProgress);
        SetLockedState(IsTimerInProgress);
    }

    public override int CompareTo(ShopProductView other)
    {
        if (other is StarterPackProductView) return 1;
        if (other is OfficerPackProductView) return 1;
        if (other is LimitedFreeChestProductView) return 1;
        if (other is DailyLimitedFreeChestProductView) return 1;
        if (other is LegendaryUnlimitedPaidChestProductView) return 1;
        if (other is UnlimitedPaidChestProductView) return -1;

        return base.CompareTo(other);
    }

    public override bool CanShow(Type productType)
    {
        return productType == typeof(LimitedPaidChestProduct);
    }

    protected override void OnAcquiringUnavailable()
    {
        if (IsTimerInProgress)
        {
            var product = (TimerChestProduct)Product;
            // The hint text includes the remaining time formatted as a short two-component string.
            string message = Loc.GetFormatedTranslation("Hints", "LimitedChestProductUnavailable", product.Timer.TimeRemaining.ToShortCoupleTimeComonentString(true));
            Singleton<UIHintController>.Instance.ShowHint(message, Color.white);
        }
        else
        {
            base.OnAcquiringUnavailable();
        }
    }

    private void SetLockedState(bool isLocked)
    {
        lockObjectRoot.SetActive(isLocked);
        // While locked, the price is hidden so the locked root takes its place.
        PriceView.gameObject.SetActive(!isLocked);

        if (isLocked)
        {
            // This redirects the countdown output to the locked label, so the description label
            // can hold the locked message.
            TimerView.SetLabelToDisplay(lockedValueLabel);
            DescriptionLabel.text = Loc.GetTranslation("PopupShop", "LockedChestProductDescription");
        }
        else
        {
            TimerView.SetLabelToDisplay(DescriptionLabel);
            // Once unlocked, the timer no longer writes to the locked label, so any stale
            // countdown text is cleared here.
            lockedValueLabel.text = string.Empty;
        }
    }
}
