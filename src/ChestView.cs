/*
 * Controls how the chest model looks. It swaps the material on every child renderer to one loaded
 * by chest quality, and it toggles three groups of parts between intact, cracked and hidden.
 * Premium chests keep the materials they already have.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Models;
using UnityEngine;

public sealed class ChestView : MonoBehaviour
{
    [SerializeField]
    private GameObject[] partsToCrack;
    [SerializeField]
    private GameObject[] crackedParts;
    [SerializeField]
    private GameObject[] otherParts;
	[SerializeField]
	private GameObject cracks;

    private Renderer[] renderers;

    private void Awake()
    {
        // Including inactive children means parts that start hidden, such as cracked pieces, also
        // get the material.
        renderers = GetComponentsInChildren<Renderer>(true);
    }

    public void Setup(Chest chest){
        IResourceHelper helper = new ResourcesHelper();

        if(chest.Quality != ChestQuality.Premium)
        {
            Material material = helper.LoadMaterial(GetMaterialPath(chest.Quality));
            foreach(Renderer renderer in renderers){
                renderer.sharedMaterial = material;
            }
        }
    }

    public void Reset()
    {
        SetActive(partsToCrack, true);
        SetActive(crackedParts, false);
        SetActive(otherParts,true);
    }

    public void HideAll()
    {
        SetActive(partsToCrack, false);
        SetActive(crackedParts, false);
        SetActive(otherParts, false);
    }

    private string GetMaterialPath(ChestQuality quality)
    {
        // For example, a quality named X loads the resource path
        // MilitaryBase/Environment/ChestMaterials/WoodBoxX_C.
        return string.Format("MilitaryBase/Environment/ChestMaterials/WoodBox{0}_C", quality);
    }

    /// <summary>
    /// Swaps the intact parts for the cracked ones and leaves the other parts as they are.
    /// </summary>
    private void Damage()
    {
        SetActive(partsToCrack, false);
        SetActive(crackedParts, true);
    }

	private void HideCracks()
	{
		cracks.SetActive (false);
	}

    private void SetActive(GameObject[] parts, bool isActive)
    {
        foreach(GameObject go in parts)
        {
            go.SetActive(isActive);
        }
    }
}
