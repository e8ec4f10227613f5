/*
 * Applies one Mecanim parameter to a given Unity Animator.
 */
using UnityEngine;

public interface IMecanimParameterSetter
{
    MecanimParameter Parameter { get; }

    void SetParameterForAnimator(Animator animator);
}
