/*
 * Detachable weapon that stays kinematic while attached to the soldier. Detach unparents it,
 * re-enables physics, pushes it upward and destroys it one second later.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// Weapon detach behaviour
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class WeaponDetachBehaviour : EquipmentDetachBehaviour
{
    private const float DROPPED_WEAPON_LIFE_TIME = 1f;
    private const float PUSH_FORCE_VALUE = 20000f;

    [SerializeField]
    private Rigidbody centreOfMass;

    [SerializeField]
    private Rigidbody pointOfImpact;

    private Rigidbody weaponRigidbody;

    /////////////////////////////////////////////////////////////////////
    // Implementation

    private void Awake()
    {
        this.weaponRigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // The helper bodies start inactive and the weapon kinematic, so nothing simulates while it
        // is attached; Detach reverses both.
        this.centreOfMass.gameObject.SetActive(false);
        this.pointOfImpact.gameObject.SetActive(false);

        // Set kinematic to have no collision with soldier bodies.
        this.weaponRigidbody.isKinematic = true;
    }

    private IEnumerator LifetimeCoroutine()
    {
        // Gravity is enabled only on the centre-of-mass body. A single upward force of 20000 is
        // applied at the point-of-impact body using the default Force mode.
        centreOfMass.useGravity = true;

        pointOfImpact.AddForce(Vector3.up * PUSH_FORCE_VALUE);

        // wait then finish
        yield return new WaitForSeconds(DROPPED_WEAPON_LIFE_TIME);
        OnComplete();
        Destroy(gameObject);
    }

    /////////////////////////////////////////////////////////////////////
    // Interface

    /// <inheritdoc cref="EquipmentDetachBehaviour.Detach"/>
    public override void Detach()
    {
        this.centreOfMass.gameObject.SetActive(true);
        this.pointOfImpact.gameObject.SetActive(true);
        this.weaponRigidbody.isKinematic = false;
        transform.parent = null;

        StartCoroutine(LifetimeCoroutine());
    }
}
