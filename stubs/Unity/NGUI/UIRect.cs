// Stand-in for NGUI's UIRect (the base of widgets and panels).
using UnityEngine;

/// <summary>
/// Base of everything NGUI draws: widgets and panels.
/// </summary>
public abstract class UIRect : MonoBehaviour
{
    /// <summary>
    /// The rectangle's own alpha.
    /// </summary>
    public abstract float alpha { get; set; }

    /// <summary>
    /// The rectangle's transform.
    /// </summary>
    public Transform cachedTransform
    {
        get { return this.transform; }
    }

    /// <summary>
    /// The rectangle's game object.
    /// </summary>
    public GameObject cachedGameObject
    {
        get { return this.gameObject; }
    }
}
