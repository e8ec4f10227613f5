/*
 * Wires the home and attack buttons while the view is enabled and keeps track of which mission
 * buttons are shown. ShowButton asks the buttons manager for the button of the settings' mission
 * type, sets it up and records it. The hide methods hand recorded buttons back to the manager and
 * drop them from the list. The attack button only shows a hint, and a home click is passed on as
 * the HomeButtonClicked event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Handles all UI elements on Attack screen. Handles mission buttons and Attack button.
/// </summary>
public sealed class OpponentSelectionView : MonoBehaviour
{
    [SerializeField]
    private UIEventButton homeButton;
    [SerializeField]
    private UIEventButton attackButton;
    [SerializeField]
    private OpponentSelectionButtonsManager missionButtonsManager;

    /// <summary>
    /// Holds each button returned by ShowButton, in the order shown, until a hide method removes
    /// it.
    /// </summary>
    private readonly List<UIMissionTypeSelectionButton> missionButtons = new List<UIMissionTypeSelectionButton>();

    public event Action HomeButtonClicked;

    #region Unity API

    private void OnEnable()
    {
        AddEventsHandlers();
    }

    private void OnDisable()
    {
        RemoveEventsHandlers();
    }

    #endregion    

    public void ShowButton(MissionButtonSettings buttonSettings)
    {
        var button = missionButtonsManager.GetMissionButton(buttonSettings.MissionType);
        // When the manager returns no button, a warning is logged and nothing is recorded.
        if (button)
        {
            button.Setup(buttonSettings);
            missionButtons.Add(button);
        }
        else
        {
            Logger.LogWarning(string.Format("Couldn't get mission button for mission type {0}.", buttonSettings.MissionType));
        }       
    }

    public void HideMapButtons()
    {
        foreach (var missionButton in missionButtons)
        {
            missionButtonsManager.HideMissionButton(missionButton);
        }

        missionButtons.Clear();
    }

    public void HideMissionButtons(MissionType missionType)
    {
        foreach (var missionButton in missionButtons)
        {
            if (missionButton.MissionType == missionType)
            {
                missionButtonsManager.HideMissionButton(missionButton);
            }
        }

        // Removal is done after the loop because changing a List while a foreach enumerates it
        // throws an exception.
        missionButtons.RemoveAll((button) => button.MissionType == missionType);
    }

    #region Private methods

    private void AddEventsHandlers()
    {
        homeButton.Click += OnHomeButtonClick;
        attackButton.Click += AttackButton_Clicked;
    }

    private void RemoveEventsHandlers()
    {
        homeButton.Click -= OnHomeButtonClick;
        attackButton.Click -= AttackButton_Clicked;
    }

    private void AttackButton_Clicked()
    {
        Singleton<UIHintController>.Instance.ShowHint(Loc.GetTranslation("Hints", "Hint13"), Color.white);
    }

    private void OnHomeButtonClick()
    {
        // The null check skips the call when no listener is subscribed.
        if (HomeButtonClicked != null)
        {
            HomeButtonClicked();
        }
    }

    #endregion

}
