/// <summary>
/// Receives the shop chest collection effect system it should use.
/// </summary>
public interface IChestFXCollectable
{
    void SetupCollectFXSystem(ShopChestCollectFXSystem collectFXSystem);
}
