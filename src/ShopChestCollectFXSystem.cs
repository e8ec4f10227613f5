using UnityEngine;

/// <summary>
/// The chest collect effect of the shop: chests bought in the shop fly from their product to the
/// one target of the shop's chests.
/// </summary>
public sealed class ShopChestCollectFXSystem
{
    private readonly ChestCollectFXSystem collectFXSystem;
    private readonly Vector3 target;

    /// <summary>
    /// Initializes the effect.
    /// </summary>
    /// <param name="collectFXSystem">The system that plays the flights of chests.</param>
    /// <param name="target">The point the chests fly to.</param>
    public ShopChestCollectFXSystem(ChestCollectFXSystem collectFXSystem, Vector3 target)
    {
        this.collectFXSystem = collectFXSystem;
        this.target = target;
    }

    /// <summary>
    /// Flies the chests from the point to the shop's target.
    /// </summary>
    /// <param name="from">The point the chests start from.</param>
    /// <param name="count">The number of chests.</param>
    /// <param name="pictureName">The name of the chests' picture.</param>
    public void PlayCollectFX(Vector3 from, int count, string pictureName)
    {
        this.collectFXSystem.Play(from, this.target, count, pictureName);
    }
}
