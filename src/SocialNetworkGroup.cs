/*
 * Joins a social-network group in two stages and pays out the result. Join subscribes to the
 * manager's events and asks it to join by group id. A matching GroupJoined event detaches those
 * handlers and sends an async join through the connection component. On success, the returned
 * money replaces the player's money, the group is recorded as joined, and Joined is raised. A
 * manager error instead detaches the handlers and raises JoinFailed.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.PocketTroopers;

public sealed class SocialNetworkGroup
{
	private readonly SocialConnection socialConnection;

	private readonly SocialNetworkManager socialNetworkManager;

	private readonly PlayerResources resources;

	private readonly ISocialConnectionComponent socialConnectionComponent;

	public SocialNetworkGroupInfo Info { get; private set; }

	public Money JoinReward
	{
		get
		{
			return socialConnection.JoinGroupReward;
		}
	}

	public event Action<string> Joined;

	public event Action JoinFailed;

	public SocialNetworkGroup(SocialNetworkGroupInfo groupInfo, SocialConnection socialConnection, SocialNetworkManager socialNetworkManager, ISocialConnectionComponent socialConnectionComponent, PlayerResources resources)
	{
		Info = groupInfo;
		this.socialConnection = socialConnection;
		this.socialNetworkManager = socialNetworkManager;
		this.socialConnectionComponent = socialConnectionComponent;
		this.resources = resources;
	}

	public void Join()
	{
		// Handlers are attached before the request so that a notification raised while JoinGroup
		// runs is still caught.
		AddEventHandlers();
		socialNetworkManager.JoinGroup(Info.Id);
	}

	private void JoinGroup()
	{
		IAsyncOperation<JoinGroupEventArgs> asyncOperation = socialConnectionComponent.JoinGroup(Info.SocialNetworkName, Info.Id);
		asyncOperation.Succeeded += SocialConnectionsComponent_JoinGroupSucceeded;
		asyncOperation.Send();
	}

	private void AddEventHandlers()
	{
		socialNetworkManager.GroupJoined += SocialNetworkManager_GroupJoined;
		socialNetworkManager.ErrorOccurred += SocialNetworkManager_ErrorOccurred;
	}

	private void RemoveEventHandlers()
	{
		socialNetworkManager.GroupJoined -= SocialNetworkManager_GroupJoined;
		socialNetworkManager.ErrorOccurred -= SocialNetworkManager_ErrorOccurred;
	}

	/// <summary>
	/// Any manager error ends the attempt, whatever group it concerns. Detaching here keeps a later
	/// Join from subscribing twice.
	/// </summary>
	private void SocialNetworkManager_ErrorOccurred(SocialNetworkErrorEventArgs e)
	{
		RemoveEventHandlers();
		OnJoinFailed();
	}

	private void SocialNetworkManager_GroupJoined(string groupId)
	{
		// Events for other group ids are ignored, and the handlers stay attached.
		if (groupId == Info.Id)
		{
			RemoveEventHandlers();
			JoinGroup();
		}
	}

	private void SocialConnectionsComponent_JoinGroupSucceeded(JoinGroupEventArgs e)
	{
		// Income is the new real amount minus the current one, taken before SetMoney overwrites
		// it. For example, 150 returned against 100 held gives 50, which is then logged.
		int coinsIncome = e.Money.Real - resources.Money.Real;
		resources.SetMoney(e.Money);
		socialConnection.AddJoinedGroup(e.GroupId);
		OnJoined(e.GroupId);
		if (coinsIncome > 0)
		{
			AnalyticLogger.LogCoinsIncome(AnalyticLogger.CoinsIncomeType.JoinCommunity, coinsIncome);
		}
	}

	private void OnJoined(string groupId)
	{
		// The local copy keeps the delegate from turning null between the check and the call.
		Action<string> joined = this.Joined;
		if (joined != null)
		{
			joined(groupId);
		}
	}

	private void OnJoinFailed()
	{
		Action joinFailed = this.JoinFailed;
		if (joinFailed != null)
		{
			joinFailed();
		}
	}
}
