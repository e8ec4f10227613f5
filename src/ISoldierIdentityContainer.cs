/*
 * A read-only identity for a soldier: its id, full name, class and genome.
 */
using Dranera.PocketTroopers.Common;

public interface ISoldierIdentityContainer
{
    int Id { get; }
    FullName FullName { get; }
    SoldierClass Class { get; }
    Genome Genome { get; }
}
