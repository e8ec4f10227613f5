namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// An enemy of a mission and how many of it there are.
    /// </summary>
    public sealed class MissionEnemySummary
    {
        public MissionEnemySummary(AbstractSoldierData enemy, int count)
        {
            this.Enemy = enemy;
            this.Count = count;
        }

        public AbstractSoldierData Enemy { get; private set; }

        public int Count { get; private set; }
    }
}
