/*
 * Equipment attached to a soldier that delegates detaching to its configured
 * EquipmentDetachBehaviour and re-raises that behaviour's Complete event as DetachComplete,
 * passing itself.
 */
using System;
using UnityEngine;

public class SoldierDetachableEquipment : MonoBehaviour
{
    [SerializeField] private EquipmentDetachBehaviour detachBehaviour;
    [SerializeField] private SoldierDetachableEquipmentType type;

    public event Action<SoldierDetachableEquipment> DetachComplete;

    public SoldierDetachableEquipmentType Type
    {
        get { return type; }
    }

    private void Start()
    {
        // The subscription is made in Start, so a behaviour that completes before Start has run
        // won't raise DetachComplete.
        detachBehaviour.Complete += DetachBehaviour_Complete;
    }

    private void OnDestroy()
    {
        detachBehaviour.Complete -= DetachBehaviour_Complete;
    }

    private void DetachBehaviour_Complete()
    {
        OnDetachComplete();
    }

    /// <summary>
    /// Virtual so subclasses such as Cigar can add work after the behaviour's detach starts.
    /// </summary>
    public virtual void Detach()
    {
        detachBehaviour.Detach();
    }

    private void OnDetachComplete()
    {
        Action<SoldierDetachableEquipment> handler = DetachComplete;
        if (handler != null)
        {
            handler(this);
        }
    }
}
