/*
 * Resource variant of the collect effect: it records the resource type and picks the target sprite
 * for it, then runs the base flight. ResourceType keeps its value after Play, so callers can read
 * it.
 */
using UnityEngine;

/// <summary>
/// View for playing ResourceCollectFX.
/// </summary>
public class ResourceCollectFX : CollectFX
{
    /// <summary>
    /// CollectFX type of player resources.
    /// </summary>
    public PlayerResourceType ResourceType { get; private set; }

    public void Play(Vector3 from, Vector3 to, PlayerResourceType resourceType, CollectFXSettings settings, float normalizedDuration)
    {
        SetupResourceSprite(resourceType);
        Play(from, to, settings, normalizedDuration);
    }

    private void SetupResourceSprite(PlayerResourceType resourceType)
    {
        // ResourceType is set before the base Play so it is ready as soon as Play returns.
        // ResourcesCollectFXSystem reads it then to pick the sound.
        ResourceType = resourceType;
        var resourceSprite = Target.GetComponent<UISprite>();
        resourceSprite.spriteName = EnumsExtension.GetSpriteName(resourceType);
    }
}
