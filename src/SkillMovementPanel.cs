/*
 * Keeps a list of transforms moved under this panel so they are not clipped by the grids or panels
 * they came from. Attach reparents a transform to the panel once and tells NGUI the hierarchy
 * changed. Repeated Attach calls, and Detach calls for untracked transforms, only log warnings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Панель, предназначенная для свойств объектов равных/больших размеров сетки скилов
/// и не клипуемая сетками/панелями, в которых расположены эти объекты.
/// </summary>
public class SkillMovementPanel : Singleton<SkillMovementPanel>
{
    private List<Transform> objects = new List<Transform>();

    public void Attach(Transform objectTransform)
    {
        if (!objects.Contains(objectTransform))
        {
            objects.Add(objectTransform);
            objectTransform.parent = this.transform;
            // NGUI widgets under the moved object need this to find their new panel.
            NGUITools.MarkParentAsChanged(gameObject);
        }
        else
        {
            Logger.LogWarning(string.Format("You are trying to add gameObject with name '{0}' to SkillMovementPanel, but it's already under this panel.", objectTransform.name), "UI");
        }
    }

    public void Detach(Transform objectTransform, Transform parent = null)
    {
        if (objects.Contains(objectTransform))
        {
            // Detach drops the tracking entry and notifies NGUI but does not reparent the
            // transform.
            objects.Remove(objectTransform);
            NGUITools.MarkParentAsChanged(gameObject);
        }
        else
        {
            Logger.LogWarning(string.Format("You are trying to remove gameObject with name '{0}' from SkillMovementPanel, but there are no such object under this panel.", objectTransform.name), "UI");
        }
    }
}
