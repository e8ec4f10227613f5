using System.Globalization;
using UnityEngine;

/// <summary>
/// Billboard over a soldier slot that shows the rank (level) of the soldier in it, turned to the
/// camera.
/// </summary>
public sealed class SoldierSlotRankBillboard : MonoBehaviour
{
    [Tooltip("Object responsible for visualization of the soldier's rank.")]
    [SerializeField]
    private LabelBillboard rankView;

    /// <summary>
    /// Sets the target transform to whom this object will face.
    /// </summary>
    /// <param name="target">Target transform.</param>
    public void SetTarget(Transform target)
    {
        this.rankView.SetTarget(target);
    }

    /// <summary>
    /// Shows the rank.
    /// </summary>
    /// <param name="level">The soldier's level.</param>
    public void Show(int level)
    {
        this.rankView.gameObject.SetActive(true);
        this.rankView.SetText(level.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Hides the rank.
    /// </summary>
    public void Hide()
    {
        this.rankView.gameObject.SetActive(false);
    }
}
