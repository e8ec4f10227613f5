using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the active children out in one row, in hierarchy order, and centers the row on the
/// object, so that hiding a part keeps the rest centered.
/// </summary>
public sealed class UICenterTable : UILayout
{
    [SerializeField]
    [Tooltip("Space between two neighbouring children.")]
    private float padding = 10f;

    /// <summary>
    /// Places the active children side by side, centered on the object.
    /// </summary>
    [ContextMenu("Reposition")]
    public override void Reposition()
    {
        var children = new List<Transform>();
        var widths = new List<float>();
        float totalWidth = 0f;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }

            float width = GetWidth(child);
            children.Add(child);
            widths.Add(width);
            totalWidth += width;
        }

        if (children.Count > 1)
        {
            totalWidth += this.padding * (children.Count - 1);
        }

        float left = -totalWidth / 2f;
        for (int i = 0; i < children.Count; i++)
        {
            Transform child = children[i];
            child.localPosition = new Vector3(left + widths[i] / 2f, child.localPosition.y, child.localPosition.z);
            left += widths[i] + this.padding;
        }

        this.OnRepositioned();
    }

    private static float GetWidth(Transform child)
    {
        UIWidget widget = child.GetComponent<UIWidget>();
        return widget != null ? widget.width * child.localScale.x : 0f;
    }
}
