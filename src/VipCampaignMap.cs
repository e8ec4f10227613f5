using Dranera.PocketTroopers.Common;
using UnityEngine;

/// <summary>
/// Class that controlls the VIP campaign map and specifies its position in overview screen or briefing screen.
/// </summary>
public sealed class VipCampaignMap : Singleton<VipCampaignMap>
{
    [Tooltip("Game object representing the map.")][SerializeField] 
    private GameObject map;
    [Tooltip("Camera which renders the VIP campaign map on the briefing screen.")] 
    [SerializeField] private Camera vipCampaignMapBriefingCamera;
    [Tooltip("Pivot of the VIP campaign map when showing VIP campaign overview.")] 
    [SerializeField] private Transform campaignOverviewMapPivot;

    private GameObjectAnchor campaignBriefingMapAnchor;
    private GameObjectAnchor campaignSoldierPreviewMapAnchor;

    /// <summary>
    /// Anchors are looked up in Start, so briefing or preview calls before then find null anchors.
    /// </summary>
    void Start()
    {
        campaignBriefingMapAnchor = FindCampaignBriefingMapAnchor();
        campaignSoldierPreviewMapAnchor = FindCampaignSoldierPreviewMapAnchor();
    }

    /// <summary>
    /// Setting the VIP campaign map to the overview position.
    /// </summary>
    public void ShowVipCampaignOverview()
    {    
        // The overview case parents directly to a pivot and turns off the briefing camera, because
        // the map is drawn by the UI layer.
        map.transform.SetParent(campaignOverviewMapPivot);
        vipCampaignMapBriefingCamera.gameObject.SetActive(false);
        // Layer choice decides which camera renders the map: NGUI_UI for the overview,
        // OpponentView for the briefing camera.
        SetupMapLayer("NGUI_UI");
    }

    /// <summary>
    /// Setting the VIP campaign map to the briefing menu position.
    /// </summary>
    public void ShowVipCampaignBriefing()
    {
        campaignBriefingMapAnchor.Anchor(map);
        AnchorMapCamera(campaignBriefingMapAnchor);
        SetupMapLayer("OpponentView");
    }

    /// <summary>
    /// Setting the VIP campaign map to the soldier preview position.
    /// </summary>
    public void ShowVipCampaignSoldierPreview()
    {
        campaignSoldierPreviewMapAnchor.Anchor(map);
        // The layer is left as it was, so the soldier preview follows a briefing that has already
        // set OpponentView.
        AnchorMapCamera(campaignSoldierPreviewMapAnchor);
    }

    private GameObjectAnchor FindCampaignBriefingMapAnchor()
    {
        var anchorObject = GameObjectTag.GetObject(GameObjectTagName.VipCampaignBriefingMapPivot);
        
        return anchorObject.GetComponent<GameObjectAnchor>();
    }

    private GameObjectAnchor FindCampaignSoldierPreviewMapAnchor()
    {
        var anchorObject = GameObjectTag.GetObject(GameObjectTagName.VipCampaignSoldierPreviewMapPivot);
        
        return anchorObject.GetComponent<GameObjectAnchor>();
    }

    private void AnchorMapCamera(GameObjectAnchor anchor)
    {
        vipCampaignMapBriefingCamera.gameObject.SetActive(true);
        // The camera is placed at the anchor's origin pivot, so it follows whichever map position
        // is current.
        anchor.Anchor(vipCampaignMapBriefingCamera.gameObject, PivotInfo.Origin);
    }

    private void SetupMapLayer(string layer)
    {
        var layerMask = LayerMask.NameToLayer(layer);
        map.transform.SetLayerRecursively(layerMask);
    }
}
