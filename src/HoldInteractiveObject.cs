using System;
using UnityEngine;

/// <summary>
/// Object of the scene that the player holds a finger on, for example to start dragging a soldier:
/// the hold starts when the finger stays on it, nearly still, for a while.
/// </summary>
public class HoldInteractiveObject : InteractiveObject
{
    [SerializeField]
    [Tooltip("Seconds the finger has to stay before the hold starts.")]
    private float holdDuration = 0.5f;

    [SerializeField]
    [Tooltip("Distance in pixels the finger may move without breaking the hold.")]
    private float maxFingerShift = 20f;

    private bool isPressed;
    private float pressTime;
    private Vector2 pressPosition;

    /// <summary>
    /// Raised when a hold on the object starts.
    /// </summary>
    public event Action HoldStarted;

    internal override void HandlePress(ObjectInteractionEventArgs e)
    {
        if (!this.IsInteractive)
        {
            return;
        }

        this.isPressed = true;
        this.pressTime = Time.time;
        this.pressPosition = e.ScreenPosition;
    }

    internal override void HandleRelease()
    {
        this.isPressed = false;
    }

    protected override void OnDisable()
    {
        this.isPressed = false;
        base.OnDisable();
    }

    private void Update()
    {
        if (!this.isPressed)
        {
            return;
        }

        Vector2 fingerPosition = Input.mousePosition;
        if ((fingerPosition - this.pressPosition).magnitude > this.maxFingerShift)
        {
            this.isPressed = false;
            return;
        }

        if (Time.time - this.pressTime >= this.holdDuration)
        {
            this.isPressed = false;

            Action handler = this.HoldStarted;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
