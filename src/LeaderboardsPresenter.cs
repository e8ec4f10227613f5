/*
 * Shows the leaderboards. Show subscribes to LeaderboardsStorage.Updated, shows the ProgressHUD
 * and requests an update; the Updated handler passes the data to the view and hides the HUD, and
 * Hide unsubscribes.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public class LeaderboardsPresenter : MonoBehaviour
{
	[SerializeField]
	private LeaderboardsView leaderboardsView;

	private LeaderboardsStorage LeaderboardsStorage
	{
		get
		{
			return GameContext.Game.LeaderboardsStorage;
		}
	}

	public void Show()
	{
		// Subscribing before Update lets an Updated raised during Update itself reach the handler;
		// each Show adds one handler, so it pairs with Hide.
		AddEventHandlers();
		UpdateLeaderboardsContent();
	}

	public void Hide()
	{
		RemoveEventHandlers();
	}

	private void AddEventHandlers()
	{
		LeaderboardsStorage.Updated += LeaderboardStorage_Updated;
	}

	private void RemoveEventHandlers()
	{
		LeaderboardsStorage.Updated -= LeaderboardStorage_Updated;
	}

	private void UpdateLeaderboardsContent()
	{
		PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		LeaderboardsStorage.Update();
	}

	private void LeaderboardStorage_Updated()
	{
		leaderboardsView.UpdateContent(LeaderboardsStorage.LeaderboardsData);
		PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
	}
}
