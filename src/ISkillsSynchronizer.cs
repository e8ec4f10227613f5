/*
 * Synchronizes one soldier's skills, addressed by soldier id.
 */
using Dranera.PocketTroopers.Common;
using Dranera.Unity.Common.Core;

public interface ISkillsSynchronizer
{
    void SynchronizeSkills(int soldierId);
}
