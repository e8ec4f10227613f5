/*
 * Relays taps on a TapInteractiveObject as anchor selections: the Awake subscription turns each
 * Tap into an AnchorSelected event carrying the configured CameraAnchor and the tap's
 * InteractionPoint. Taps that happen before Awake has run are not relayed.
 */
using System;
using UnityEngine;

public sealed class AnchorInteractiveObject : MonoBehaviour
{
    [SerializeField]
    private CameraAnchor anchor;

    [SerializeField]
    private TapInteractiveObject interactiveObject;

    public event Action<CameraAnchorSelectedEventArgs> AnchorSelected;

    private void Awake()
    {
        interactiveObject.Tap += InteractiveObject_Tap;
    }

    private void OnAnchorSelected(CameraAnchorSelectedEventArgs e)
    {
        // Copying the delegate first means a subscriber removed between the null check and the
        // call cannot cause a null invocation.
        var handler = AnchorSelected;
        if (handler != null)
        {
            handler(e);
        }
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        var handlerArgs = new CameraAnchorSelectedEventArgs(anchor, e.InteractionPoint);
        OnAnchorSelected(handlerArgs);
    }

    public sealed class CameraAnchorSelectedEventArgs
    {
        public CameraAnchorSelectedEventArgs(CameraAnchor anchor, Vector3 point)
        {
            Anchor = anchor;
            InteractionPoint = point;
        }

        public CameraAnchor Anchor
        {
            get;
            private set;
        }

        public Vector3 InteractionPoint
        {
            get;
            private set;
        }
    }
}
