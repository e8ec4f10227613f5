/*
 * Base for components that build the soldier model for a slot. Subclasses implement CreateSoldier,
 * and this base hashes an optional animator trigger name in Awake.
 */
using Dranera.PocketTroopers.Common;
using UnityEngine;

public abstract class SoldierSlotSoldierCreator : MonoBehaviour
{
    [Tooltip("Name of the animator trigger, which triggers desired soldier's animation.")]
    [SerializeField]
    private string startAnimationTriggerName = string.Empty;

    public int StartAnimationHash { get; private set; }

    public abstract GameObject CreateSoldier(ISoldierIdentityContainer soldierIdentity, ISoldierSkillsContainer soldierSkills, string layer);

    private void Awake()
    {
        // An empty name leaves StartAnimationHash at 0.
        if (!string.IsNullOrEmpty(startAnimationTriggerName))
        {
            StartAnimationHash = Animator.StringToHash(startAnimationTriggerName);
        }
    }
}
