namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A soldier's parameter. Health, HealthPoints and HP name one parameter, and so do Defence and
    /// Defense. ParametersNumber counts the trained parameters that precede it.
    /// </summary>
    public enum BaseParameter
    {
        Health = 0,
        Attack = 1,
        Defence = 2,
        Accuracy = 3,
        ParametersNumber = 4,
        ArmorCapacity = 5,
        SoldiersArmyDamagePercent = 6,
        TakenDamageReducePercent = 7,
        HealthPoints = Health,
        HP = Health,
        Defense = Defence
    }
}
