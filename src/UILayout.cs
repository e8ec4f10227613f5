using System;
using UnityEngine;

/// <summary>
/// Base of the layouts that place the children of their object; a layout tells when it has placed
/// them.
/// </summary>
public abstract class UILayout : MonoBehaviour
{
    /// <summary>
    /// Raised after the children were placed.
    /// </summary>
    public event Action Repositioned;

    /// <summary>
    /// Places the children.
    /// </summary>
    public abstract void Reposition();

    /// <summary>
    /// Tells the subscribers that the children were placed; layouts call it at the end of
    /// <see cref="Reposition"/>.
    /// </summary>
    protected void OnRepositioned()
    {
        Action handler = this.Repositioned;
        if (handler != null)
        {
            handler();
        }
    }
}
