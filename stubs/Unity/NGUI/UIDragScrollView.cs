// Stand-in for NGUI's UIDragScrollView (passes drags on its object to a scroll view).
using UnityEngine;

/// <summary>
/// Passes drags on its object to a scroll view.
/// </summary>
public class UIDragScrollView : MonoBehaviour
{
    /// <summary>
    /// The scroll view dragged.
    /// </summary>
    public UIScrollView scrollView;
}
