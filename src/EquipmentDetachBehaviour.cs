/*
 * Base for the ways equipment can detach; subclasses implement Detach and may raise Complete
 * through OnComplete.
 */
using System;
using UnityEngine;

public abstract class EquipmentDetachBehaviour: MonoBehaviour 
{
    public event Action Complete;

	public abstract void Detach();

    protected virtual void OnComplete()
    {
        Action handler = Complete;
        if (handler != null)
        {
            handler();
        }
    }
}
