/*
 * Detachable equipment that, after detaching, waits stopParticlesDelay seconds and then stops its
 * listed particle systems, including their children.
 */
using UnityEngine;

public class Cigar : SoldierDetachableEquipment 
{
    [SerializeField] private float stopParticlesDelay;
    [SerializeField] private ParticleSystem[] particlesToStop;

    public override void Detach()
    {
        base.Detach();
        // The coroutine runs on this component, so it stops if the object is deactivated or
        // destroyed before the delay ends.
        StartCoroutine(StopFX(stopParticlesDelay));
    }

    private System.Collections.IEnumerator StopFX(float delay)
    {
        yield return new WaitForSeconds(delay);
        foreach (ParticleSystem particle in particlesToStop)
        {
            particle.Stop(true);
        }
    }
}
