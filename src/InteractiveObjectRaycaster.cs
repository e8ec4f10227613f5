using System.Collections.Generic;
using Dranera.Unity;
using UnityEngine;

/// <summary>
/// Brings the touches of the screen to the interactive objects of the scene: a touch on the
/// interface goes to the interface only; otherwise a ray from each object's camera through the
/// touched point finds the nearest object hit.
/// </summary>
public sealed class InteractiveObjectRaycaster : LazyPersistentSingleton<InteractiveObjectRaycaster>
{
    private readonly List<InteractiveObject> objects = new List<InteractiveObject>();
    private readonly List<InteractiveObject> pressedObjects = new List<InteractiveObject>();
    private SingleFingerGestures gestures;

    private void Start()
    {
        this.gestures = LazyPersistentSingleton<SingleFingerGestures>.Instance;
        this.gestures.Tap += this.Gestures_Tap;
        this.gestures.Pressed += this.Gestures_Pressed;
        this.gestures.Released += this.Gestures_Released;
    }

    protected override void OnDestroy()
    {
        if (this.gestures != null)
        {
            this.gestures.Tap -= this.Gestures_Tap;
            this.gestures.Pressed -= this.Gestures_Pressed;
            this.gestures.Released -= this.Gestures_Released;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Gets a value indicating whether the point of the screen is on an element of the interface.
    /// </summary>
    /// <param name="screenPosition">The point of the screen.</param>
    public bool IsInteractWithUI(Vector2 screenPosition)
    {
        return UICamera.Raycast(new Vector3(screenPosition.x, screenPosition.y, 0f));
    }

    /// <summary>
    /// Adds the object to the ones that the touches are brought to.
    /// </summary>
    /// <param name="interactiveObject">The object.</param>
    public void Register(InteractiveObject interactiveObject)
    {
        if (interactiveObject != null && !this.objects.Contains(interactiveObject))
        {
            this.objects.Add(interactiveObject);
        }
    }

    /// <summary>
    /// Removes the object from the ones that the touches are brought to.
    /// </summary>
    /// <param name="interactiveObject">The object.</param>
    public void Unregister(InteractiveObject interactiveObject)
    {
        this.objects.Remove(interactiveObject);
        this.pressedObjects.Remove(interactiveObject);
    }

    /// <summary>
    /// Finds the nearest interactive object hit by a touch of the point of the screen, with the
    /// point of the object that was hit.
    /// </summary>
    /// <param name="screenPosition">The point of the screen.</param>
    /// <param name="interactionPoint">The point of the object that was hit.</param>
    /// <returns>The object, or null when none was hit or the point is on the interface.</returns>
    public InteractiveObject FindTouchedObject(Vector2 screenPosition, out Vector3 interactionPoint)
    {
        interactionPoint = Vector3.zero;
        if (this.IsInteractWithUI(screenPosition))
        {
            return null;
        }

        var hits = new Dictionary<Camera, RaycastHit?>();
        InteractiveObject nearest = null;
        float nearestDistance = float.MaxValue;

        foreach (InteractiveObject interactiveObject in this.objects.ToArray())
        {
            if (interactiveObject == null || !interactiveObject.IsInteractive)
            {
                continue;
            }

            Camera camera = interactiveObject.InteractionCamera;
            if (camera == null)
            {
                continue;
            }

            RaycastHit? hit;
            if (!hits.TryGetValue(camera, out hit))
            {
                RaycastHit cameraHit;
                hit = Physics.Raycast(camera.ScreenPointToRay(screenPosition), out cameraHit) ? cameraHit : (RaycastHit?)null;
                hits[camera] = hit;
            }

            if (!hit.HasValue || hit.Value.collider == null)
            {
                continue;
            }

            Transform hitTransform = hit.Value.collider.transform;
            if (!IsPartOf(hitTransform, interactiveObject.transform))
            {
                continue;
            }

            float distance = (hit.Value.point - camera.transform.position).magnitude;
            if (distance < nearestDistance)
            {
                nearest = interactiveObject;
                nearestDistance = distance;
                interactionPoint = hit.Value.point;
            }
        }

        return nearest;
    }

    private static bool IsPartOf(Transform child, Transform root)
    {
        for (Transform current = child; current != null; current = current.parent)
        {
            if (current == root)
            {
                return true;
            }
        }

        return false;
    }

    private void Gestures_Tap(Vector2 position)
    {
        Vector3 point;
        InteractiveObject touched = this.FindTouchedObject(position, out point);
        if (touched != null)
        {
            touched.HandleTap(new ObjectInteractionEventArgs(position, point));
        }
    }

    private void Gestures_Pressed(Vector2 position)
    {
        Vector3 point;
        InteractiveObject touched = this.FindTouchedObject(position, out point);
        if (touched != null)
        {
            this.pressedObjects.Add(touched);
            touched.HandlePress(new ObjectInteractionEventArgs(position, point));
        }
    }

    private void Gestures_Released(Vector2 position)
    {
        foreach (InteractiveObject pressed in this.pressedObjects.ToArray())
        {
            if (pressed != null)
            {
                pressed.HandleRelease();
            }
        }

        this.pressedObjects.Clear();
    }
}
