/*
 * Tints two materials of the card background renderer with the light and dark colors taken from
 * the visualization settings.
 */
using UnityEngine;

/// <summary>
/// Object responsible for painting the chest card depending on the reward inside.
/// </summary>
public sealed class ChestCardPainter : MonoBehaviour
{
	[Tooltip("Renderer of the card background.")]
	[SerializeField]
	private Renderer cardRenderer;

	[SerializeField]
	[Tooltip("Index of the material of elements, which are to be light.")]
	private int lightElementMaterialIndex;

	[Tooltip("Index of the material of elements, which are to be dark.")]
	[SerializeField]
	private int darkElementMaterialIndex;

	public void SetupColor(ChestCardVisualizationSettings visulVisualizationSettings)
	{
		// Both indices select entries of the renderer's materials array, so each must be below its
		// length. If the two indices are equal, the dark color wins because it is assigned second.
		var lightMaterial = cardRenderer.materials[lightElementMaterialIndex];
		var darkMaterial = cardRenderer.materials[darkElementMaterialIndex];

		lightMaterial.color = visulVisualizationSettings.BackgroudLightColor;
		darkMaterial.color = visulVisualizationSettings.BackgroudDarkColor;
	}
}
