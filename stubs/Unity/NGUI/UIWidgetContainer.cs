// Stand-in for NGUI's UIWidgetContainer (the base of NGUI's container components).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of NGUI components that hold or control widgets.
/// </summary>
public class UIWidgetContainer : MonoBehaviour
{
    /// <summary>
    /// The children a grid or table lays out, in the order of its sorting (UIGrid.Sorting and UITable.Sorting share
    /// their values: none, alphabetic, horizontal, vertical).
    /// </summary>
    protected List<Transform> GetLayoutChildren(bool hideInactive, int sorting)
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf)
            {
                children.Add(child);
            }
        }

        if (sorting == 1)
        {
            children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        }
        else if (sorting == 2)
        {
            children.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        }
        else if (sorting == 3)
        {
            children.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        }

        return children;
    }
}
