using System.Globalization;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// Component represents a view for showing UI soldiers count in the specified soldiers slot.
/// </summary>
public sealed class SoldierSlotSoldierCountBillboard : MonoBehaviour
{
    /// <summary>
    /// Label that shows the enemy count; the methods below assume it is assigned in the inspector.
    /// </summary>
    [Tooltip("Object responsible for visualization of soldiers count in slot.")]
    [SerializeField]
    private LabelBillboard soldiersCountView;

    /// <summary>
    /// Sets the target transform to whom this object will face.
    /// </summary>
    /// <param name="target">Target transform.</param>
    public void SetTarget(Transform target)
    {
        soldiersCountView.SetTarget(target);
    }

    /// <summary>
    /// Activates the label and fills it with the localized enemy-count text. The number is
    /// formatted with the invariant culture, so digits never depend on the device locale.
    /// </summary>
    public void Show(int soldiersCount)
    {
        soldiersCountView.gameObject.SetActive(true);
        var soldierCountStr = Loc.GetFormatedTranslation("OpponentSelectionScreen", "EnemiesCount", soldiersCount.ToString(CultureInfo.InvariantCulture));
        soldiersCountView.SetText(soldierCountStr);
    }

    /// <summary>
    /// Only deactivates the label. The last text is left in place until the next Show.
    /// </summary>
    public void Hide()
    {
        soldiersCountView.gameObject.SetActive(false);
    }
}
