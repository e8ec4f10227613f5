/*
 * Exposes the base Play publicly as PlayVipFX, with no extra data.
 */
using UnityEngine;

public class VipCollectFX : CollectFX
{
    public void PlayVipFX(Vector3 from, Vector3 to, CollectFXSettings settings, float normalizedDuration)
    {
        Play(from, to, settings, normalizedDuration);
    }
}
