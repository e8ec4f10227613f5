/*
 * Fetches inbox notifications with a GET request and converts each one to an InboxItemData
 * according to its concrete DTO type. Five notification types are mapped. Anything else in the
 * array, including null entries, is left out of the result, so a new notification kind needs a
 * matching branch here.
 */
using System.Collections.Generic;

using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;

using UnityEngine;

public sealed class GetInboxMessagesOperation : AuthorizedOperation<InboxMessagesReceivedEventArgs>
{
	public GetInboxMessagesOperation(
		IRestClient webClient,
		IPocketTroopsOperationsFailureHandler operationsFailureHandler,
		string url)
		: base(webClient, operationsFailureHandler, url)
	{
		RestRequestType = RequestType.Get;
	}

	protected override System.Type GetResponseOkObjectType()
	{
		return typeof(ResponseOk<NotificationDTO[]>);
	}

	protected override InboxMessagesReceivedEventArgs GetSucceededArgs(ResponseOk responseOk)
	{
		var response = (ResponseOk<NotificationDTO[]>)responseOk;
		var notifications = response.Content;

		Logger.Log($"Process {nameof(GetInboxMessagesOperation)} response.", "NETWORKING");

		// The list keeps the server's order for the notifications that get mapped.
		var inboxItemTypes = new List<InboxItemData>();
		// An empty Content array leaves the list empty, and listeners get no items.
		foreach (var notification in notifications)
		{
			// Each test binds the concrete DTO type, so the matching ToEntity overload is chosen
			// at compile time.
			if (notification is FriendSoldierHelpNotificationDTO friendSoldierHelpNotificationDto)
			{
				inboxItemTypes.Add(EntitiesDtoMapper.ToEntity(friendSoldierHelpNotificationDto));
			}

			if (notification is LadderResultNotificationDTO ladderResultNotificationDto)
			{
				inboxItemTypes.Add(EntitiesDtoMapper.ToEntity(ladderResultNotificationDto));
			}

			if (notification is VipCampaignStageUnlockedNotificationDTO vipCampaignStageUnlockedNotificationDto)
			{
				inboxItemTypes.Add(EntitiesDtoMapper.ToEntity(vipCampaignStageUnlockedNotificationDto));
			}

			if (notification is TextNotificationDTO textNotificationDto)
			{
				inboxItemTypes.Add(EntitiesDtoMapper.ToEntity(textNotificationDto));
			}

			if (notification is VipCampaignAutoCollectedRewardNotificationDTO autoCollectedRewardNotificationDto)
			{
				inboxItemTypes.Add(EntitiesDtoMapper.ToEntity(autoCollectedRewardNotificationDto));
			}
		}

		return new InboxMessagesReceivedEventArgs(inboxItemTypes);
	}
}
