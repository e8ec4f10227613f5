/*
 * A tutorial pointer that flashes over one target, swipes between two pivots, or hides.
 */
using UnityEngine;

public interface ITutorialHand
{
    void ShowFlashing(GameObject target);
    void ShowSwiping(GameObject startPivot, GameObject endPivot);
    void Hide();
}
