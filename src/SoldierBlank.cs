/*
 * Template prefab component that exposes a skinned mesh renderer, looked up under the object on
 * each access, and a serialized gradient-map variation count.
 */
using UnityEngine;

public class SoldierBlank : MonoBehaviour
{
    [SerializeField]
    private int gradientMapVariationsCount = 0;

    public SkinnedMeshRenderer SkinnedMeshRenderer
    {
        get
        {
            return GetComponentInChildren<SkinnedMeshRenderer>();
        }
    }

    public int GradientMapVariationsCount
    {
        get
        {
            return gradientMapVariationsCount;
        }
    }
}
