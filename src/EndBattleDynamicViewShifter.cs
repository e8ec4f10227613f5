/*
 * Moves the screen's 2D and 3D dynamic parts together between an upper and a lower layout by
 * copying the local positions of pivot transforms set in the inspector.
 */
using UnityEngine;

public sealed class EndBattleDynamicViewShifter : MonoBehaviour
{
#pragma warning disable 0649
	[SerializeField]
	private Transform dynamicPart2D;

	[SerializeField]
	private Transform dynamicPart3D;

	[SerializeField]
	private Transform upPivot2DDynamicPart;

	[SerializeField]
	private Transform bottomPivot2DDynamicPart;

	[SerializeField]
	private Transform upPivot3DDynamicPart;

	[SerializeField]
	private Transform bottomPivot3DDynamicPart;
#pragma warning restore 0649

	public enum ViewPosition
	{
		Up,
		Down
	}

	public void Shift(ViewPosition position)
	{
		// Any value other than Up selects the bottom pivots.
		if (position == ViewPosition.Up)
		{
			dynamicPart2D.localPosition = upPivot2DDynamicPart.localPosition;
			dynamicPart3D.localPosition = upPivot3DDynamicPart.localPosition;
		}
		else
		{
			dynamicPart2D.localPosition = bottomPivot2DDynamicPart.localPosition;
			dynamicPart3D.localPosition = bottomPivot3DDynamicPart.localPosition;
		}
	}
}
