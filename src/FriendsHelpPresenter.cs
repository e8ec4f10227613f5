/*
 * Runs the screen where the player calls a friend's soldier as reinforcement in a battle location.
 * Enable finds the help manager through the current battle's squad preparation, subscribes to it,
 * shows the list panel and the progress indicator, and asks for the offered soldiers. When they
 * arrive, a button is built under the grid for each soldier of a friend in a connected network;
 * clicking one opens its details, and the call button asks that help to join the squad. When the
 * reinforcement arrives, the screen switches to the multiwave battle setup. Enable and Disable
 * pair up, since each Enable adds handlers that Disable removes.
 */
using System.Collections.Generic;
using System.Globalization;
using Dranera.PocketTroopers;
using Dranera.PocketTroopers.Common.Server;
using Dranera.PocketTroopers.Sandbox;
using UnityEngine;

/// <summary>
/// The screen where the player calls a friend's soldier as reinforcement between waves: it lists
/// the soldiers that friends offer, shows the one picked, and calls it into the squad; the player
/// then returns to the preparation.
/// </summary>
public sealed class FriendsHelpPresenter : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Grid the offered soldiers are listed in.")]
    private UIGrid soldiersGrid;

    [SerializeField]
    [Tooltip("Button made for each offered soldier; its label shows the friend and the soldier.")]
    private UIEventButton soldierItemPrefab;

    [SerializeField]
    private GameObject soldiersListRoot;

    [SerializeField]
    private GameObject soldierDetailsRoot;

    [SerializeField]
    private UILabel soldierDetailsLabel;

    [SerializeField]
    private UIEventButton callButton;

    [SerializeField]
    private UILabel emptyListLabel;

    /// <summary>
    /// Buttons built for the current list. ClearItems destroys them before a new list is built and
    /// on Disable.
    /// </summary>
    private readonly List<GameObject> items = new List<GameObject>();

    private FriendsBattleHelpManager helpManager;

    /// <summary>
    /// Soldier whose details are shown, or null while the list is shown. ReturnToSoldiersList uses
    /// this to choose where going back leads.
    /// </summary>
    private FriendSoldierHelp selectedHelp;

    /// <summary>
    /// Asks for the friends' soldiers and shows their list.
    /// </summary>
    public void Enable()
    {
        var location = GameContext.Game.CurrentLocation as BattleLocation;
        var preparation = location != null && location.Battle != null ? location.Battle.BattleSquadPreparation : null;
        helpManager = preparation != null ? preparation.FriendsBattleHelpManager : null;
        // Without a battle location, battle or preparation, the screen stays inert: no handlers
        // are added and no request is sent.
        if (helpManager == null)
        {
            return;
        }

        // Handlers are attached before the request is sent, so its reply is handled here.
        helpManager.FriendsHelpReceived += HelpManager_FriendsHelpReceived;
        helpManager.ReinforcementArrived += HelpManager_ReinforcementArrived;
        if (callButton != null)
        {
            callButton.Click += CallButton_Click;
        }

        ShowList();
        // The indicator stays up until HelpManager_FriendsHelpReceived hides it.
        PersistentGenericSingleton<ProgressHUD>.Instance.Show();
        helpManager.LoadFriendsHelp();
    }

    public void Disable()
    {
        if (helpManager != null)
        {
            helpManager.FriendsHelpReceived -= HelpManager_FriendsHelpReceived;
            helpManager.ReinforcementArrived -= HelpManager_ReinforcementArrived;
        }

        if (callButton != null)
        {
            callButton.Click -= CallButton_Click;
        }

        ClearItems();
        selectedHelp = null;
    }

    /// <summary>
    /// Goes back from a soldier to the list; from the list, back to the preparation.
    /// </summary>
    public void ReturnToSoldiersList()
    {
        if (selectedHelp != null)
        {
            ShowList();
        }
        else
        {
            MenuScreensController.Battle.ShowMultiwaveBattleSetup();
        }
    }

    private void ShowList()
    {
        selectedHelp = null;
        SetActive(soldiersListRoot, true);
        SetActive(soldierDetailsRoot, false);
    }

    private void ShowDetails(FriendSoldierHelp help)
    {
        selectedHelp = help;
        SetActive(soldiersListRoot, false);
        SetActive(soldierDetailsRoot, true);
        if (soldierDetailsLabel != null)
        {
            soldierDetailsLabel.text = GetDescription(help);
        }

        if (callButton != null)
        {
            // The call button is disabled rather than hidden when the help cannot be used.
            callButton.isEnabled = help.CanUseHelp();
        }
    }

    private static string GetDescription(FriendSoldierHelp help)
    {
        // Without social info, the friend is named by game id. The text has two lines: the
        // friend's name, then something like "FullName (Class 7)", with the level written in
        // invariant culture.
        string friendName = help.FriendSocialInfo != null
            ? string.Format("{0} {1}", help.FriendSocialInfo.FirstName, help.FriendSocialInfo.LastName)
            : help.FriendGameId;
        var soldier = help.SoldierData;
        return string.Format(
            "{0}\n{1} ({2} {3})",
            friendName,
            soldier.FullName,
            soldier.Class,
            soldier.Level.ToString(CultureInfo.InvariantCulture));
    }

    private static void SetActive(GameObject target, bool isActive)
    {
        if (target != null)
        {
            target.SetActive(isActive);
        }
    }

    private void ClearItems()
    {
        foreach (var item in items)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }

        items.Clear();
    }

    private void HelpManager_FriendsHelpReceived(FriendsSoldiersHelpReceivedEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        ClearItems();
        foreach (var help in e.FriendsHelp)
        {
            // Soldiers of friends outside the connected networks are skipped, and so is every
            // soldier when the grid or prefab is unset. In that case the empty label shows.
            if (!help.IsFriendInConnectedNetwork || soldiersGrid == null || soldierItemPrefab == null)
            {
                continue;
            }

            GameObject item = NGUITools.AddChild(soldiersGrid.gameObject, soldierItemPrefab.gameObject);
            var label = item.GetComponentInChildren<UILabel>();
            if (label != null)
            {
                label.text = GetDescription(help);
            }

            // A local copy binds each click to its own soldier even under compilers where the
            // foreach variable is shared across iterations.
            FriendSoldierHelp itemHelp = help;
            // This handler is never removed; it goes away when ClearItems destroys the button.
            item.GetComponent<UIEventButton>().Click += () => ShowDetails(itemHelp);
            items.Add(item);
        }

        if (soldiersGrid != null)
        {
            // Lays out the newly added children in the grid.
            soldiersGrid.Reposition();
        }

        if (emptyListLabel != null)
        {
            emptyListLabel.gameObject.SetActive(items.Count == 0);
        }
    }

    private void CallButton_Click()
    {
        // Availability is checked again at click time, because it may have changed since the
        // details were shown.
        if (selectedHelp != null && selectedHelp.CanUseHelp())
        {
            PersistentGenericSingleton<ProgressHUD>.Instance.Show();
            selectedHelp.UseHelp();
        }
    }

    private void HelpManager_ReinforcementArrived(FriendReinforcementArrivedEventArgs e)
    {
        PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
        // Clears the selection, so the next ShowList or ReturnToSoldiersList starts from the list.
        selectedHelp = null;
        MenuScreensController.Battle.ShowMultiwaveBattleSetup();
    }
}
