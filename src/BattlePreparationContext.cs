/// <summary>
/// Pairs the battle-preparing state with the preparation component; Battle's live constructor reads
/// both, and the state also feeds BattleSettings.
/// </summary>
public class BattlePreparationContext
{
    public BattlePreparationContext(BattlePreparingStateData battlePreparingStateData, IBattlePreparationComponent battlePreparationComponent)
    {
        BattlePreparingStateData = battlePreparingStateData;
        BattlePreparationComponent = battlePreparationComponent;
    }

    public BattlePreparingStateData BattlePreparingStateData { get; private set; }

    public IBattlePreparationComponent BattlePreparationComponent { get; private set; }
}
