/*
 * Base for list slots: on Start, wires the slot button's click to the subclass handler.
 */
using UnityEngine;

public abstract class TroopersListSlotView : MonoBehaviour
{
    [SerializeField] private UITransparentEventButton slotButton;

    protected abstract void SlotButton_Click();

    protected virtual void Start()
    {
        slotButton.Click += SlotButton_Click;
    }
}
