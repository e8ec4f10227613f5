// Stand-in for NGUI's NGUITools (helpers for the engine stand-in's game objects).
using System.IO;
using UnityEngine;

/// <summary>
/// NGUI helpers working on game objects: adding and removing children, activation, lookups, files.
/// </summary>
public static class NGUITools
{
    /// <summary>
    /// Adds an empty child object to the parent, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject();
        AttachChild(parent, go);
        return go;
    }

    /// <summary>
    /// Adds a copy of the prefab as a child of the parent, reset to the parent's origin and layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && prefab != null)
        {
            go.name = prefab.name;
            AttachChild(parent, go);
        }

        return go;
    }

    /// <summary>
    /// The depth after the highest widget depth under the object.
    /// </summary>
    public static int CalculateNextDepth(GameObject go)
    {
        int depth = -1;
        foreach (UIWidget widget in go.GetComponentsInChildren<UIWidget>())
        {
            depth = Mathf.Max(depth, widget.depth);
        }

        return depth + 1;
    }

    /// <summary>
    /// Destroys an object; a game object is taken off its parent first.
    /// </summary>
    public static void Destroy(Object obj)
    {
        if (obj == null)
        {
            return;
        }

        GameObject go = obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
        }

        Object.Destroy(obj);
    }

    /// <summary>
    /// Destroys every child of the transform.
    /// </summary>
    public static void DestroyChildren(this Transform t)
    {
        while (t.childCount > 0)
        {
            Destroy(t.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// The first UI camera (else any camera) that draws the layer.
    /// </summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int layerMask = 1 << layer;
        foreach (UICamera uiCamera in UICamera.list)
        {
            Camera cam = uiCamera.GetComponent<Camera>();
            if (cam != null && (cam.cullingMask & layerMask) != 0)
            {
                return cam;
            }
        }

        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            if ((cam.cullingMask & layerMask) != 0)
            {
                return cam;
            }
        }

        return null;
    }

    /// <summary>
    /// The first component of the type on the object or one of its parents.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }

        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }

        return null;
    }

    /// <summary>
    /// The bytes of a file in the persistent data folder, or null when it doesn't exist.
    /// </summary>
    public static byte[] Load(string fileName)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        return File.Exists(path) ? File.ReadAllBytes(path) : null;
    }

    /// <summary>
    /// Writes the bytes to a file in the persistent data folder (a null array deletes it); answers whether it worked.
    /// </summary>
    public static bool Save(string fileName, byte[] bytes)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        try
        {
            if (bytes == null)
            {
                if (File.Exists(path))
                {
                    File.Delete(path);
                }

                return true;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
        catch (System.UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>
    /// Tells the widgets under the object that their parent changed; they look their panel up again when drawn.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go)
    {
    }

    /// <summary>
    /// Activates or deactivates every child of the object.
    /// </summary>
    public static void SetActiveChildren(GameObject go, bool state)
    {
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(state);
        }
    }

    private static void AttachChild(GameObject parent, GameObject go)
    {
        if (parent == null)
        {
            return;
        }

        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }
}
