// Stand-in for NGUI's NGUIMath (the bounds of the widgets under a transform).
using UnityEngine;

/// <summary>
/// NGUI geometry helpers.
/// </summary>
public static class NGUIMath
{
    /// <summary>
    /// The bounds of all widgets under the transform (centred widgets of their width and height), in its local space.
    /// </summary>
    public static Bounds CalculateRelativeWidgetBounds(Transform trans, bool considerInactive)
    {
        bool found = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        foreach (UIWidget widget in trans.GetComponentsInChildren<UIWidget>(considerInactive))
        {
            if (!considerInactive && !widget.enabled)
            {
                continue;
            }

            float halfWidth = widget.width * 0.5f;
            float halfHeight = widget.height * 0.5f;
            Transform wt = widget.transform;
            Vector3[] corners =
            {
                new Vector3(-halfWidth, -halfHeight, 0f),
                new Vector3(-halfWidth, halfHeight, 0f),
                new Vector3(halfWidth, halfHeight, 0f),
                new Vector3(halfWidth, -halfHeight, 0f),
            };

            foreach (Vector3 corner in corners)
            {
                Vector3 p = trans.InverseTransformPoint(wt.TransformPoint(corner));
                if (!found)
                {
                    min = p;
                    max = p;
                    found = true;
                }
                else
                {
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
            }
        }

        if (!found)
        {
            return new Bounds(Vector3.zero, Vector3.zero);
        }

        return new Bounds((min + max) * 0.5f, max - min);
    }
}
