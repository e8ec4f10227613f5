/*
 * Chest variant of the collect effect: it names the target's UISprite "Icon" plus the given name,
 * then runs the base two-leg flight. For example, "Gold" selects the sprite "IconGold".
 */
using UnityEngine;

/// <summary>
/// View for playing ChestCollectFX.
/// </summary>
public sealed class ChestCollectFX : CollectFX
{
    public void Play(Vector3 from, Vector3 to, string spriteName, CollectFXSettings settings, float normalizedDuration = 1.0f)
    {
        SetupIcon(spriteName);
        Play(from, to, settings, normalizedDuration);
    }

    private void SetupIcon(string spriteName)
    {
        var resourceSprite = Target.GetComponent<UISprite>();
        resourceSprite.spriteName = string.Format("Icon{0}", spriteName);
    }
}
