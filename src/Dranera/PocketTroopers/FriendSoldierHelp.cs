/*
 * Wraps one friend's offer of a soldier as reinforcement for the player's battle squad. UseHelp
 * asks the social connection component for the soldier. When that request succeeds, the handler
 * logs analytics, turns the returned soldier info into a BattleSoldier, adds it to the squad,
 * sends the friend a localized thank-you message and raises HelpApplied. Only Succeeded is
 * subscribed, so a failed request leaves the squad unchanged and raises nothing.
 */
namespace Dranera.PocketTroopers
{
	using System;

	using Dranera.PocketTroopers.Common.Server;
	using Dranera.Unity.Common.Core;

	#region FriendSoldierHelp

	public sealed class FriendSoldierHelp
	{
		private readonly SocialConnections socialConnections;
		private readonly ISocialConnectionComponent socialConnectionComponent;
		private readonly BattleSquad playerSquad;
		private readonly PlayerSocialIdentity friendSocialIdentity;

		public FriendSoldierHelp(
			SocialConnections socialConnections,
			ISocialConnectionComponent socialConnectionComponent,
			BattleSquad playerSquad,
			FriendSoldierHelpData friendHelpData)
		{
			this.socialConnections = socialConnections;
			this.socialConnectionComponent = socialConnectionComponent;
			this.playerSquad = playerSquad;

			friendSocialIdentity = friendHelpData.FriendSocialIdentity;
			FriendGameId = friendHelpData.FriendGameId;
			SoldierData = friendHelpData.SoldierData;
		} 

		public event Action<FriendReinforcementArrivedEventArgs> HelpApplied;  

		public string FriendGameId { get; private set; }

		/// <summary>
		/// Looked up again on every read; null when the friend's identity is not known to the
		/// currently connected networks.
		/// </summary>
		public SocialNetworkUser FriendSocialInfo
		{
			get { return socialConnections.GetSocialUser(friendSocialIdentity); }
		}

		public bool IsFriendInConnectedNetwork
		{
			get { return FriendSocialInfo != null; }
		}

		public AbstractSoldierData SoldierData { get; private set; }

		/// <summary>
		/// Help is allowed only while the squad has fewer than six alive soldiers; with six or more
		/// this returns false.
		/// </summary>
		public bool CanUseHelp()
		{
			return playerSquad.AliveSoldiers.Count < 6;
		}

		/// <summary>
		/// Does not check CanUseHelp itself; callers are expected to do so before calling.
		/// </summary>
		public void UseHelp()
		{
			IAsyncOperation<FriendSoldierReceivedEventArgs> operation = socialConnectionComponent.UseFriendSoldierHelp(FriendGameId, SoldierData.Id);
			operation.Succeeded += FriendHelpUsedEventHandler;
			operation.Send();
		}

		/// <summary>
		/// The soldier joins the squad before HelpApplied is raised, so subscribers already see it
		/// in playerSquad.
		/// </summary>
		private void FriendHelpUsedEventHandler(FriendSoldierReceivedEventArgs e)
		{
			AnalyticLogger.LogUseFriendHelp();
			var soldier = new BattleSoldier(e.SoldierInfo, true);
			var helpAppliedArgs = new FriendReinforcementArrivedEventArgs(soldier, FriendGameId);
			playerSquad.AddSoldier(soldier);
			SendMessageToFriend(friendSocialIdentity);
			OnHelpApplied(helpAppliedArgs);
		}

		private void SendMessageToFriend(PlayerSocialIdentity playerSocialIdentity)
		{
			string message = Loc.GetTranslation("Social", "MessageToFriendAfterHelp");
			socialConnections.NotifyUserAboutHelp(playerSocialIdentity, message);
		}

		private void OnHelpApplied(FriendReinforcementArrivedEventArgs e)
		{
			var handler = HelpApplied;
			if (handler != null)
			{
				handler(e);
			}
		}
	}

	#endregion
}
