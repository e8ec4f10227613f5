/*
 * Backs the settings popup. Awake forwards each tab's close request through PopupCloseRequested
 * and shows the configured version, Activate initialises every tab view, and Deactivate saves the
 * audio settings.
 */
using System;
using Dranera.Unity.Common.Core;
using UnityEngine;

public sealed class SettingsPresenter : MonoBehaviour
{
	[SerializeField]
	private SettingsTab[] tabsViews;

	[SerializeField]
	private UILabel versionLabel;

	public event Action PopupCloseRequested;

	private void Awake()
	{
		AddEventHandlers();
		versionLabel.text = string.Format("Version: {0}", ConfigurationManager<AppConfiguration>.Configuration.Version);
	}

	public void Activate()
	{
		foreach (SettingsTab settingsTab in tabsViews)
		{
			settingsTab.InitializeView();
		}
	}

	public void Deactivate()
	{
		PersistentGenericSingleton<AudioController>.Instance.SaveSettings();
	}

	private void AddEventHandlers()
	{
		foreach (SettingsTab settingsTab in tabsViews)
		{
			settingsTab.PopupCloseRequested += TabsView_PopupCloseRequested;
		}
	}

	private void TabsView_PopupCloseRequested()
	{
		OnPopupCloseRequested();
	}

	private void OnPopupCloseRequested()
	{
		// Copying the delegate first stops a handler removed between the check and the call from
		// causing a null invocation.
		Action popupCloseRequested = this.PopupCloseRequested;
		if (popupCloseRequested != null)
		{
			popupCloseRequested();
		}
	}
}
