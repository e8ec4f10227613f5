/*
 * Base for components that decide whether a soldier slot is locked.
 */
using Dranera.PocketTroopers;
using UnityEngine;

public abstract class SoldierSlotLock : MonoBehaviour
{
    public abstract bool IsLocked { get; }
}
