/*
 * Keeps a three-tab panel (Stats, Settings and Arsenal) in step: the toggles, the visible
 * TabbedView and the appearance of the tab labels. There are two layouts, a two-tab root and a
 * three-tab root. SetArsenalTabActive picks one and chooses which of the paired stats and settings
 * toggles is live. Until it runs, those live-toggle fields are null, yet SetActiveTab and the
 * toggle handlers read them. Start builds the tab-to-view map and shows only the serialized
 * currentTab. ChangeView then swaps views and records the new tab. Toggle handlers are attached in
 * OnEnable and removed in OnDisable.
 */
using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Utils;
using UnityEngine;
using Dranera.PocketTroopers;
using Random = UnityEngine.Random;

public sealed class StatsTabsView : MonoBehaviour
{
    /// <summary>
    /// Each switch over this enum throws for any value outside these three.
    /// </summary>
    public enum Tab
    {
        Stats, 
        Settings, 
        Arsenal, 
    }

    /// <summary>
    /// The serialized starting tab, shown instantly in Start and afterwards updated only by
    /// ChangeView.
    /// </summary>
    [SerializeField]
    private Tab currentTab;

    /// <summary>
    /// The stats and settings toggle arrays each need at least two entries. Index 0 is used when
    /// the arsenal layout is active and index 1 otherwise.
    /// </summary>
    [SerializeField]
    private UIToggle[] statsToggle;

    [SerializeField]
    private UIToggle[] settingsToggle;

    [SerializeField]
    private UILabel[] fileTitleLabels;

    [SerializeField]
    private UIToggle arsenalToggle;

    [SerializeField]
    private TabbedView settingsView;

    [SerializeField]
    private TabbedView statsView;

    [SerializeField]
    private TabbedView arsenalView;

    [SerializeField]
    private GameObject twoTabbedViewRoot;

    [SerializeField]
    private GameObject treeTabbedViewRoot;

    [SerializeField]
    private UIWidgetsAppearanceSwitcher arsenalAppearanceSwitcher;

    [SerializeField]
    private UIWidgetsAppearanceSwitcher[] settingsAppearanceSwitcher;

    [SerializeField]
    private UIWidgetsAppearanceSwitcher[] statsAppearanceSwitcher;

    /// <summary>
    /// Filled in Start, so ChangeView depends on Start having run.
    /// </summary>
    private Dictionary<Tab, TabbedView> views;

    /// <summary>
    /// Chosen by SetArsenalTabActive. The handlers check this toggle rather than the sender because
    /// every toggle in the array shares the same handler.
    /// </summary>
    private UIToggle activeStatsToggle;

    private UIToggle activeSettingsToggle;

    private void Start()
    {
        this.views = new Dictionary<Tab, TabbedView>
                     {
                         { Tab.Stats, this.statsView }, 
                         { Tab.Arsenal, this.arsenalView }, 
                         { Tab.Settings, this.settingsView }
                     };

        foreach (var pair in this.views)
        {
            // All views are hidden instantly, then the current one is shown instantly, so opening
            // the panel plays no fade.
            pair.Value.Hide(true);
        }

        // if we have active view in scene show it.
        var view = this.views[this.currentTab];
        view.Show(true);
    }

    private void OnEnable()
    {
        this.AddEventHandlers();
    }

    private void OnDisable()
    {
        this.RemoveEventHandlers();
    }

    public void SetSoldierFileTitle(string title)
    {
        foreach (var label in this.fileTitleLabels)
        {
            label.text = title;
        }
    }

    public void SetArsenalTabActive(bool isEnabled)
    {
        this.twoTabbedViewRoot.SetActive(!isEnabled);
        this.treeTabbedViewRoot.SetActive(isEnabled);

        // When isEnabled is true, the first toggle of each pair becomes live; when false, the
        // second does.
        this.activeStatsToggle = isEnabled ? this.statsToggle[0] : this.statsToggle[1];
        this.activeSettingsToggle = isEnabled ? this.settingsToggle[0] : this.settingsToggle[1];
    }

    public void SetActiveTab(Tab tab, bool instantly = false)
    {
        // Labels are set here as well as inside ChangeView, because ChangeView returns early when
        // the tab is already current. This way the initial tab still gets its label state.
        this.ChangeLabelStatus(tab);
        this.ChangeView(tab, instantly);

        switch (tab)
        {
            case Tab.Stats:
                // If setting the value raises onChange, StatsToggled calls ChangeView, which
                // returns early because currentTab already equals the tab. That keeps the view
                // from being switched twice.
                this.activeStatsToggle.value = true;
                break;
            case Tab.Settings:
                this.activeSettingsToggle.value = true;
                break;
            case Tab.Arsenal:
                this.arsenalToggle.value = true;
                break;
            default:
                throw new ArgumentException(string.Format("There is no tab {0}", tab));
        }
    }

    private void AddEventHandlers()
    {
        foreach (var toggle in this.statsToggle)
        {
            // Every toggle in both arrays is subscribed, including those in the hidden layout. The
            // handlers filter by the live toggle.
            EventDelegate.Add(toggle.onChange, this.StatsToggled);
        }

        foreach (var toggle in this.settingsToggle)
        {
            EventDelegate.Add(toggle.onChange, this.SettingsToggled);
        }

        // The arsenal toggle is optional, unlike the two arrays, which are iterated without a null
        // check.
        if (this.arsenalToggle != null)
        {
            EventDelegate.Add(this.arsenalToggle.onChange, this.ArsenalToggled);
        }
    }

    private void RemoveEventHandlers()
    {
        foreach (var statsToggle in this.statsToggle)
        {
            EventDelegate.Remove(statsToggle.onChange, this.StatsToggled);
        }

        foreach (var settingsToggle in this.settingsToggle)
        {
            EventDelegate.Remove(settingsToggle.onChange, this.SettingsToggled);
        }

        if (this.arsenalToggle != null)
        {
            EventDelegate.Remove(this.arsenalToggle.onChange, this.ArsenalToggled);
        }
    }

    private void ChangeView(Tab tab, bool instantly = false)
    {
        // Selecting the current tab again does nothing, not even a label update.
        if (tab == this.currentTab)
        {
            return;
        }

        var currentView = this.views[this.currentTab];
        currentView.Hide(instantly);
        var nextView = this.views[tab];
        nextView.Show(instantly);

        this.currentTab = tab;
        // New-skill markers are reset only when switching to Arsenal while this object is active
        // in the hierarchy.
        if (this.currentTab == Tab.Arsenal && this.gameObject.activeInHierarchy)
        {
            GameContext.Game.Player.Army.Arsenal.ResetNewSkills();
        }

        this.ChangeLabelStatus(tab);
    }

    private void ChangeLabelStatus(Tab tab)
    {
        switch (tab)
        {
            case Tab.Stats:
                // In each case exactly one group of appearance switchers is active and the other
                // two are inactive.
                this.arsenalAppearanceSwitcher.IsActive = false;
                foreach (var switcher in this.settingsAppearanceSwitcher)
                {
                    switcher.IsActive = false;
                }

                foreach (var switcher in this.statsAppearanceSwitcher)
                {
                    switcher.IsActive = true;
                }

                break;
            case Tab.Settings:
                this.arsenalAppearanceSwitcher.IsActive = false;
                foreach (var switcher in this.settingsAppearanceSwitcher)
                {
                    switcher.IsActive = true;
                }

                foreach (var switcher in this.statsAppearanceSwitcher)
                {
                    switcher.IsActive = false;
                }

                break;
            case Tab.Arsenal:
                this.arsenalAppearanceSwitcher.IsActive = true;

                foreach (var switcher in this.settingsAppearanceSwitcher)
                {
                    switcher.IsActive = false;
                }

                foreach (var switcher in this.statsAppearanceSwitcher)
                {
                    switcher.IsActive = false;
                }

                break;
            default:
                throw new ArgumentException(string.Format("There is no tab {0}", tab));
        }
    }

    private void StatsToggled()
    {
        // onChange fires when the toggle turns on and when it turns off. Only the transition to on
        // switches the view.
        if (this.activeStatsToggle.value)
        {
            this.ChangeView(Tab.Stats, false);
        }
    }

    private void SettingsToggled()
    {
        if (this.activeSettingsToggle.value)
        {
            this.ChangeView(Tab.Settings, false);
        }
    }

    private void ArsenalToggled()
    {
        if (this.arsenalToggle.value)
        {
            this.ChangeView(Tab.Arsenal, false);
        }
    }
}
