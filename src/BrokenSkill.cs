/// <summary>
/// Класс контейнер сломанного скила.
/// </summary>
public class BrokenSkill
{
    /// <summary>
    /// Pairs a skill with the id of the soldier it belongs to.
    /// </summary>
    public BrokenSkill(int soldierId, Skill skill)
    {
        SoldierId = soldierId;
        Skill = skill;
    }

    public int SoldierId { get; private set; }

    public Skill Skill { get; private set; }
}
