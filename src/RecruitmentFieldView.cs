/*
 * Holds the recruitment field's buttons, price and timer widgets, and re-raises the home and
 * summon button clicks as its own events. The buttons are wired only while the component is
 * enabled. The presenter fills the view through Setup, SetTimer and SetEnabledRerollRookiesButton
 * and listens to the two events.
 */
using System;
using Dranera.PocketTroopers.Common;
using UnityEngine;
using Dranera.PocketTroopers;

/// <summary>
/// Project specific component for views related to the recruitment field.
/// </summary>
public sealed class RecruitmentFieldView : MonoBehaviour
{
	[Tooltip("Button moving the military base camera to the base overview.")]
	[SerializeField]
	private UIEventButton homeButton;

	[Tooltip("Button initiating of new rookies arrive.")]
	[SerializeField]
	private UIEventButton summonButton;

	[SerializeField]
	[Tooltip("Label on the button initiating of new rookies arrive.")]
	private UILabel summonButtonLabel;

	[Tooltip("View visualizing price of new rookies force arrive.")]
	[SerializeField]
	private PriceView priceView;

	[Tooltip("View visualizing countdown of time to the moment new rookies arrive.")]
	[SerializeField]
	private TimerView timerView;

	public event Action SummonButtonClick;
	public event Action HomeButtonClick;

	void OnEnable()
	{
		homeButton.Click += HomeButton_Click;
		summonButton.Click += SummonButton_Click;
	}
	void OnDisable()
	{
		homeButton.Click -= HomeButton_Click;
		summonButton.Click -= SummonButton_Click;
	}
	public void Setup(Money summonPrice)
	{
		SetupBottomButtons();
		SetPrice(Price.FromMoney(summonPrice));
	}
	public void SetTimer(ITimer timer)
	{
		string missedTimerMessage = Loc.GetTranslation("MilitaryBase", "NewRecruitsArriveIn");
		// The translated text goes in as the timer's message, with a short two-component time
		// format.
		TimerDrawInfo info = new TimerDrawInfo(timer, TimeSpanStringFormat.ShortCoupleTimeComponent, missedTimerMessage, null);
		timerView.Show(info);
	}

	public void SetEnabledRerollRookiesButton(bool isEnabled)
	{
		// Hides the button and its label GameObjects outright rather than only blocking input.
		summonButton.gameObject.SetActive(isEnabled);
		summonButtonLabel.gameObject.SetActive(isEnabled);
	}

	private void SetPrice(Price price)
	{
		priceView.ShowPrice(price);
	}
	private void SetupBottomButtons()
	{
		var soldiers = GameContext.Game.Player.Army.Soldiers;
		// Toggles the home button's parent, not the button, so everything under that parent hides
		// with it when the army has no soldiers.
		homeButton.transform.parent.gameObject.SetActive(soldiers.Length > 0);
	}
	private void HomeButton_Click()
	{
		OnHomeButtonClick();
	}
	private void SummonButton_Click()
	{
		OnSummonButtonClick();
	}
	private void OnHomeButtonClick()
	{
		// The null check avoids an exception when nothing has subscribed.
		if (HomeButtonClick != null)
		{
			HomeButtonClick();
		}
	}
	private void OnSummonButtonClick()
	{
		// Same guard as the home click.
		if (SummonButtonClick != null)
		{
			SummonButtonClick();
		}
	}
}
