/*
 * Particle-based effect: Awake hides it, Play restarts its particle systems and hiding objects,
 * and after duration seconds Finish hides them and raises FxFinished unless the effect is
 * persistent, in which case Finish must be called from outside.
 */
using System.Collections;
using UnityEngine;

/// <summary>Representation of VFX based on particle systems.</summary>
public class ParticlesVfx : ManagedVfx
{
    #region [rgba(0, 128, 0, 0.25)] Inspector variables

    [SerializeField]
    [Tooltip("Effect duration.")]
    private float duration;

    [SerializeField]
    [Tooltip("The collection of particle systems that effect uses.")]
    private ParticleSystem[] particleSystems;

    [SerializeField]
    [Tooltip("Parent game objects to hide when effect hiding.")]
    private GameObject hidingObjects;

    [Tooltip("Shows if effect persistent.")]
    [SerializeField]
    private bool persistent;

    #endregion

    protected float Duration
    {
        get { return duration; }
    }

    private void Awake()
    {
        HideParts();
    }

    /// <summary>Show visual effect elements.</summary>
    public override void Play()
    {
        // Stopping by the same string name ends a previous showing, so replaying restarts the
        // timer and an older wait cannot finish the new showing early.
        StopCoroutine("StartFXShowing");
        StartCoroutine("StartFXShowing");
    }

    /// <summary>Hide visual effect elements.</summary>
    public override void Finish()
    {
        HideParts();
        OnFxFinished();
    }

    /// <summary>Activate and play all particles system parts.</summary>
    private void ShowParts()
    {
        if (hidingObjects != null)
        {
            // Toggling off then on resets the hiding objects even if they were already active.
            hidingObjects.SetActive(false);
            hidingObjects.SetActive(true);
        }

        foreach (var part in particleSystems)
        {
            // Stopping before playing, children included, restarts each system from its beginning.
            part.Stop(true);
            part.Play(true);
        }
    }

    /// <summary>Deactivate all particle system parts.</summary>
    private void HideParts()
    {
        foreach (var part in particleSystems)
        {
            part.Stop(true);
        }

        if (hidingObjects != null)
        {
            hidingObjects.SetActive(false);
        }
    }

    /// <summary>Time before deactivating all particle system parts.</summary>
    private IEnumerator StartFXShowing()
    {
        ShowParts();

        yield return new WaitForSeconds(duration);

        if (!persistent)
        {
            Finish();
        }
    }
}
