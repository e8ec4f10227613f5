/*
 * Screen view for the military base room. Start wires its buttons, and clicks are routed two ways.
 * Attack, home, recruit and trooper list become public events for an owner to handle, while battle
 * reports, reserve, inbox, arsenal and shop open popups directly through PopupManager, and free
 * coins goes through the ad path. The Update and Set methods are the inward side: an owner pushes
 * counters, markers, timers and visibility into the child widgets, and the view keeps no state of
 * its own.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;

public sealed class MilitaryBaseRoomView : MonoBehaviour
{
    [SerializeField]
    private UIButtonWithMarker attackButton;

    [SerializeField]
    private UIEventButton homeButton;

    [SerializeField]
    private UIButtonWithCounter battleReportsButton;

    [SerializeField]
    private UIButtonWithCounter inboxButton;

    [SerializeField]
    private UIButtonWithMarkerAndCounter shopButton;

    [SerializeField]
    private UIButtonWithMarker recruitButton;

    [SerializeField]
    private UIEventButton troopersListButton;

    [SerializeField]
    private UIEventButton freeCoinsButton;

    [SerializeField]
    private UIButtonWithCounter arsenalButton;

    [SerializeField]
    private GameObject freeCoinsButtonRoot;

    [SerializeField]
    private UIButtonWithCounter reserveButton;

    [SerializeField]
    private GameObject reserveButtonRoot;

    [SerializeField]
    private TimerView bossAvailableTimer;

    [SerializeField]
    private TimerView tempStorageTimer;

    /// <summary>
    /// Raised with no arguments on attack button clicks; nothing happens when no handler is
    /// attached.
    /// </summary>
    public event Action AttackButtonClick;

    public event Action HomeButtonClick;

    public event Action RecruitButtonClick;

    public event Action TrooperListButtonClick;

    private void Start()
    {
        recruitButton.Click += RecruitButton_Click;
        battleReportsButton.Click += BattleReportsButton_Click;
        reserveButton.Click += ReserveButton_Click;
        homeButton.Click += HomeButton_Click;
        attackButton.Click += AttackButton_Click;
        troopersListButton.Click += TroopersListButton_Click;
        shopButton.Click += ShopButton_Click;
        freeCoinsButton.Click += FreeCoinsButton_Click;
        inboxButton.Click += InboxButton_Click;
        arsenalButton.Click += ArsenalButton_Click;
    }

    /// <summary>
    /// Shows the given timer through its widget in the same short two-component format used for the
    /// temp storage timer.
    /// </summary>
    public void UpdateBossTimer(ITimer bossTimer)
    {
        bossAvailableTimer.Show(bossTimer, TimeSpanStringFormat.ShortCoupleTimeComponent);
    }

    /// <summary>
    /// Toggles only the button component's enabled flag and leaves the object visible;
    /// UpdateRecruitButton, by contrast, changes just its marker.
    /// </summary>
    public void SetEnabledRecruitButton(bool isEnabled)
    {
        recruitButton.enabled = isEnabled;
    }

    public void UpdateInboxMessagesCounter(int value)
    {
        inboxButton.UpdateCounter(value);
    }

    public void UpdateArsenalNewSkillsCounter(int value)
    {
        arsenalButton.UpdateCounter(value);
    }

    /// <summary>
    /// Counter and timer are updated together. When tempSkillsCount is zero the reserve button root
    /// is hidden, but the timer widget is still given the timer.
    /// </summary>
    public void UpdateSkillsTempStorageInfo(int tempSkillsCount, ITimer timer)
    {
        UpdateTempStorageSkillsCounter(tempSkillsCount);
        tempStorageTimer.Show(timer, TimeSpanStringFormat.ShortCoupleTimeComponent);
    }

    public void UpdateBattleReportsCounter(int newReportsCount)
    {
        battleReportsButton.UpdateCounter(newReportsCount);
    }

    /// <summary>
    /// The marker wins over the counter: (true, 3) shows the marker, (false, 3) shows the counter
    /// 3, and (false, 0) or a negative count hides both signs.
    /// </summary>
    public void UpdateNewShopItemsMarker(bool markerShown, int counterValue)
    {
        if (markerShown)
        {
            shopButton.ShowMarker();
        }
        else if (counterValue > 0)
        {
            shopButton.ShowCounter(counterValue);
        }
        else
        {
            shopButton.HideSigns();
        }
    }

    public void UpdateAdvertisementButton(bool isShown)
    {
        freeCoinsButtonRoot.SetActive(isShown);
    }

    /// <summary>
    /// The free coins button hides a separate root object, but the arsenal button hides its own
    /// GameObject.
    /// </summary>
    public void UpdateArsenalButton(bool isShown)
    {
        arsenalButton.gameObject.SetActive(isShown);
    }

    public void UpdateRecruitButton(bool isShown)
    {
        recruitButton.UpdateMarker(isShown);
    }

    public void UpdateAttackButton(bool isShown)
    {
        attackButton.UpdateMarker(isShown);
    }

    private void AttackButton_Click()
    {
        OnAttackButtonClick();
    }

    private void BattleReportsButton_Click()
    {
        PopupManager.ShowBattleReports();
    }

    private void HomeButton_Click()
    {
        OnHomeButtonClick();
    }

    private void RecruitButton_Click()
    {
        OnRecruitButtonClick();
    }

    private void TroopersListButton_Click()
    {
        OnTrooperListButtonClick();
    }

    private void ReserveButton_Click()
    {
        PopupManager.ShowTemporaryStorage();
    }

    private void InboxButton_Click()
    {
        PopupManager.ShowInbox();
    }

    private void ArsenalButton_Click()
    {
        PopupManager.ShowArsenal();
    }

    private void ShopButton_Click()
    {
        PopupManager.ShowShop();
    }

    private void FreeCoinsButton_Click()
    {
        // The configured free-coins reward is cast to int and offered through the gold multiplier
        // advertisement. When that call returns false, the plain coins rewarded video is shown
        // instead.
        var provider = new GameConfigProvider();
        if (!LazyPersistentSingleton<GoldMultiplierAdvertisement>.Instance.TryAdvertiseAdsGoldRewardBenefit((int)provider.GetAdRewardAmount(AdRewardName.FreeCoins)))
        {
            LazyPersistentSingleton<RewardedVideoController>.Instance.ShowCoinsVideo();
        }
    }

    private void UpdateTempStorageSkillsCounter(int value)
    {
        if (value > 0)
        {
            reserveButtonRoot.SetActive(true);
            reserveButton.UpdateCounter(value);
        }
        else
        {
            reserveButtonRoot.SetActive(false);
        }
    }

    private void OnAttackButtonClick()
    {
        // The handler is copied to a local before the null check and the call, and raising is
        // skipped when nobody has subscribed.
        var handler = AttackButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnHomeButtonClick()
    {
        var handler = HomeButtonClick;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnRecruitButtonClick()
    {
        if (RecruitButtonClick != null)
        {
            RecruitButtonClick();
        }
    }

    private void OnTrooperListButtonClick()
    {
        if (TrooperListButtonClick != null)
        {
            TrooperListButtonClick();
        }
    }
}
