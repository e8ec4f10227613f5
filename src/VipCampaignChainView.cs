using System;
using System.Collections.Generic;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication.Queries.Requests.QueryModels.Campaign;
using Dranera.PocketTroopers.Datastore;
using UnityEngine;

/// <summary>
/// Represents the VIP campaign chain.
/// </summary>
public sealed class VipCampaignChainView : MonoBehaviour
{
    [SerializeField] private UIEventButton backButton;
    [SerializeField] private VipCampaignView[] views;

    /// <summary>
    /// Is raised when user tap the Exit button.
    /// </summary>
    public event Action BackButtonTap;

    void Awake()
    {
        backButton.Click += OnBackButtonTap;        
    }

    /// <summary>
    /// Setups the view to display the VIP campaign chain.
    /// </summary>
    /// <param name="campaigns">
    /// VIP campaigns that should be displayed. 
    /// The number of the campaigns should not exceed the number of the <see cref="VipCampaignChainView"/> views. 
    /// </param>
    /// <param name="count">
    /// The max number of the missions.
    /// </param>
    /// <exception cref="InvalidOperationException">
    /// The number of the campaigns is more than the number of the campaigns that can be displayed.
    /// </exception>
    public void SetupView(IList<VipCampaign> campaigns, int count)
    {
        // Each campaign needs its own view slot; views past the campaign count are left as they
        // were.
        if (campaigns.Count > views.Length)
        {
            throw new InvalidOperationException("The count of campaigns more than the count of campaigns on the map.");     
        }

        int indexInChain = 0;
        foreach (VipCampaign campaign in campaigns)
        {
            // Campaigns fill views in list order, the first campaign going to the first view.
            views[indexInChain].Initialize(campaign, count);
            indexInChain++;
        }
    }

    private void OnBackButtonTap()
    {
        var handler = BackButtonTap;

        if (handler != null)
        {
            handler();
        }
    }
}
