// Stand-in for NGUI's UICamera (the camera NGUI raycasts input through).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks a camera that NGUI sends input through; keeps the camera, ray and hit of the last raycast.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>
    /// The enabled UI cameras.
    /// </summary>
    public static readonly List<UICamera> list = new List<UICamera>();

    private static Camera lastCamera;

    /// <summary>
    /// The ray of the last raycast.
    /// </summary>
    public static Ray currentRay;

    /// <summary>
    /// What the last successful raycast hit.
    /// </summary>
    public static RaycastHit lastHit;

    /// <summary>
    /// The camera of the last raycast, else the first UI camera's, else the main camera.
    /// </summary>
    public static Camera currentCamera
    {
        get
        {
            if (lastCamera != null)
            {
                return lastCamera;
            }

            foreach (UICamera uiCamera in list)
            {
                Camera cam = uiCamera.GetComponent<Camera>();
                if (cam != null)
                {
                    return cam;
                }
            }

            return Camera.main;
        }

        set
        {
            lastCamera = value;
        }
    }

    /// <summary>
    /// The camera of this UI camera.
    /// </summary>
    public Camera cachedCamera
    {
        get { return this.GetComponent<Camera>(); }
    }

    /// <summary>
    /// Casts a ray through each UI camera at the screen point; on a hit keeps the camera, ray and hit and answers true.
    /// </summary>
    public static bool Raycast(Vector3 inPos)
    {
        foreach (UICamera uiCamera in list.ToArray())
        {
            Camera cam = uiCamera != null ? uiCamera.GetComponent<Camera>() : null;
            if (cam == null || !uiCamera.enabled || !uiCamera.gameObject.activeInHierarchy)
            {
                continue;
            }

            Ray ray = cam.ScreenPointToRay(inPos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                currentRay = ray;
                lastHit = hit;
                lastCamera = cam;
                return true;
            }
        }

        return false;
    }

    private void OnEnable()
    {
        if (!list.Contains(this))
        {
            list.Add(this);
        }
    }

    private void OnDisable()
    {
        list.Remove(this);
    }
}
