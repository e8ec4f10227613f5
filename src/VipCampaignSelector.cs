/*
 * Scrolls a target transform between per-campaign pivot points and keeps a StringSwitcher, a name
 * label and CampaignSelected listeners matched to the selected index. Setup takes the chain's
 * current campaign index, passes every campaign id to the switcher, places the target at a
 * starting point and tweens it to the current map. Forward and backward switcher events step the
 * index by one and run the same scroll. campaignPivots is indexed in parallel with
 * CampaignChain.Campaigns, so both must have the same order and length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class VipCampaignSelector : MonoBehaviour
{
	/// <summary>
	/// Length of each scroll tween in seconds.
	/// </summary>
	private const float TWEEN_TIME = 0.7f;
	/// <summary>
	/// Tween name that lets a running scroll be stopped before the next one starts.
	/// </summary>
	private const string TWEEN_NAME = "VipCampaignSelectorTWEEN";

	[Tooltip("Label showing campaign name.")]
	[SerializeField]
	private UILabel campaignLabel;

	[Tooltip("Array of pivots of campaign maps.")]
	[SerializeField]
	private Transform[] campaignPivots;

	[Tooltip("Target object to move while scrolling.")]
	[SerializeField]
	private Transform targetObject;

	[Tooltip("Object responsible for switching between campaigns.")]
	[SerializeField]
	private StringSwitcher campaignsSwitcher;

	/// <summary>
	/// Shared index into CampaignChain.Campaigns and campaignPivots.
	/// </summary>
	private int currentMapIndex;

	public event Action<VipCampaign> CampaignSelected;

	private VipCampaignChain CampaignChain
	{
		get
		{
			return GameContext.Game.Player.VipCampaignChain;
		}
	}

	private void Awake()
	{
		campaignsSwitcher.MovedForward += CampaignsSwitcher_MovedForward;
		campaignsSwitcher.MovedBackward += CampaignsSwitcher_MovedBackward;
	}

	public void Setup(bool isAnimated)
	{
		currentMapIndex = CampaignChain.CurrentCampaignIndex;
		UpdateSwitcher();
		// The target is placed here directly, so the tween in ScrollToMap starts from this point.
		targetObject.localPosition = GetScrollInitialPivot(isAnimated);

		ScrollToMap(currentMapIndex);
	}

	private void UpdateSwitcher()
	{
		IList<VipCampaign> campaigns = CampaignChain.Campaigns;
		var ids = new string[CampaignChain.Campaigns.Count];

		for (int i = 0; i < ids.Length; i++)
		{
			ids[i] = campaigns[i].Id;
		}

		campaignsSwitcher.Initialize(ids);
		campaignsSwitcher.SetCurrentObject(CampaignChain.CurrentCampaign.Id);
	}

	/// <summary>
	/// Without animation, or for the first map, this returns the current pivot, so the tween has no
	/// distance to cover. Otherwise it returns the point 88% of the way from the previous pivot to
	/// the current one, which gives a short slide in. Example: previous x=0, current x=100 gives
	/// x=88.
	/// </summary>
	private Vector3 GetScrollInitialPivot(bool isAnimated)
	{
		if (!isAnimated)
			return campaignPivots[currentMapIndex].localPosition;

		if (currentMapIndex == 0)
			return campaignPivots[0].localPosition;

		Vector3 prevMapPivot = campaignPivots[currentMapIndex - 1].localPosition;
		Vector3 currentMapPivot = campaignPivots[currentMapIndex].localPosition;

		Vector3 result = Vector3.Lerp(prevMapPivot, currentMapPivot, 0.88f);
		return result;
	}

	private void ScrollToMap(int mapIndex)
	{
		currentMapIndex = mapIndex;

		var scrollTo = campaignPivots[currentMapIndex];

		var tweenHash = GetScrollTweenHash(scrollTo, TWEEN_TIME);
		// Runs as a coroutine so the running tween is stopped one frame before the new one starts.
		StartCoroutine(TweenDelayed(tweenHash));

		UpdateName();
		// Listeners are notified synchronously, including during Setup.
		OnCampaignSelected(CampaignChain.Campaigns[currentMapIndex]);
	}

	private void UpdateName()
	{
		VipCampaign currentCampaign = CampaignChain.Campaigns[currentMapIndex];
		campaignLabel.text = currentCampaign.Name;
	}

	private IEnumerator TweenDelayed(Hashtable tweenHash)
	{
		iTween.StopByName(targetObject.gameObject, TWEEN_NAME);
		// Waits one frame between stopping the old tween and starting the new one.
		yield return null;
		iTween.MoveTo(targetObject.gameObject, tweenHash);
	}

	private Hashtable GetScrollTweenHash(Transform scrollTo, float duration)
	{
		var tweenHash = new Hashtable();
		tweenHash.Add("name", TWEEN_NAME);
		// Because islocal is false and position is a Transform, iTween moves the target to that
		// pivot's world position.
		tweenHash.Add("islocal", false);
		tweenHash.Add("position", scrollTo);
		tweenHash.Add("time", duration);
		tweenHash.Add("easetype", iTween.EaseType.easeOutCubic);
		return tweenHash;
	}

	private void OnCampaignSelected(VipCampaign vipCampaign)
	{
		// Copying the delegate to a local first means the null check and the call use the same
		// handler list.
		var handler = CampaignSelected;

		if (handler != null)
		{
			handler(vipCampaign);
		}
	}

	private void CampaignsSwitcher_MovedForward(string campaignId)
	{
		// The switcher has already moved, so the index follows it by one step; campaignId is not
		// used.
		ScrollToMap(currentMapIndex + 1);
	}

	private void CampaignsSwitcher_MovedBackward(string campaignId)
	{
		ScrollToMap(currentMapIndex - 1);
	}

}
