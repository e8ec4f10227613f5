/*
 * ScriptableObject asset that holds the island materials for a stage: a fill material, either
 * default or highlighted, and a border material, either highlighted, closed or locked.
 * VipCampaignStageView reads them through these read-only properties when it builds the two-slot
 * material array for each renderer.
 */
using UnityEngine;

public sealed class VipCampaignStageSettings : ScriptableObject
{
	[SerializeField]
	private Material highlightedBorderMaterial;

	[SerializeField]
	private Material closedBorderMaterial;

	[SerializeField]
	private Material lockedBorderMaterial;

	[SerializeField]
	private Material highlightedMaterial;

	[SerializeField]
	private Material defaultMaterial;

	public Material HighlightedBorderMaterial
	{
		get
		{
			return highlightedBorderMaterial;
		}
	}

	public Material ClosedBorderMaterial
	{
		get
		{
			return closedBorderMaterial;
		}
	}

	public Material LockedBorderMaterial
	{
		get
		{
			return lockedBorderMaterial;
		}
	}

	public Material HighlightedMaterial
	{
		get
		{
			return highlightedMaterial;
		}
	}

	public Material DefaultMaterial
	{
		get
		{
			return defaultMaterial;
		}
	}

}
