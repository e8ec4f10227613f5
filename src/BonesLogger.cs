/*
 * Logs each bone name of the first skinned mesh renderer found under this object, from an
 * on-screen button or a context-menu entry.
 */
using UnityEngine;

public class BonesLogger : MonoBehaviour
{
    private void OnGUI()
    {
        if (GUILayout.Button("Log bones"))
        {
            LogBones();
        }
    }

    [ContextMenu("LogBones")]
    private void LogBones()
    {
        var bones = GetComponentInChildren<SkinnedMeshRenderer>().bones;
        foreach (var bone in bones)
        {
            Debug.Log(bone.name);
        }
    }
}
