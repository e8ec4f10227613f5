/*
 * Base for visual effects; each subclass defines what Play shows.
 */
using UnityEngine;

public abstract class VisualFx : MonoBehaviour
{
    public abstract void Play();
}
