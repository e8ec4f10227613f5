/*
 * When a request loses its connection, hides the progress HUD if it is blocking input and shows a
 * no-connection popup. The popup's callback re-shows the HUD only in that case, then force-sends
 * the same operation through the persistent RestClient singleton.
 */
using Dranera.Unity.Common.Networking.Rest;
using Dranera.Unity.Common.Popup;
using UnityEngine;

public sealed class RestClientFailureHandler : MonoBehaviour, IRestClientFailureHandler
{
	private IRestClient RestClientInstance
	{
		get { return PersistentGenericSingleton<RestClient>.Instance; }
	}

	public void HandleLostConnection(IBaseOperation operation)
	{
		var showProgressHudWhileResend = false;
		// The flag is taken before Hide, because after Hide the HUD no longer reports blocked
		// input.
		if (PersistentGenericSingleton<ProgressHUD>.Instance.IsInputBlocked)
		{
			showProgressHudWhileResend = true;
			PersistentGenericSingleton<ProgressHUD>.Instance.Hide();
		}

		PersistentGenericSingleton<CommonPopupManager>.Instance.ShowNoConnectionPopup(() => ResendRequest(operation, showProgressHudWhileResend));
	}

	private void ResendRequest(IBaseOperation operation, bool showProgressHudWhileResend)
	{
		if (showProgressHudWhileResend)
		{
			PersistentGenericSingleton<ProgressHUD>.Instance.Show();
		}

		RestClientInstance.ForceSendRequest(operation);
	}
}
