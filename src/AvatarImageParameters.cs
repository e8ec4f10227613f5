/*
 * Immutable input for one portrait: soldier id, class and genome, from which AvatarImageCreator
 * renders it.
 */
using Dranera.PocketTroopers.Common;

public class AvatarImageParameters 
{
    public AvatarImageParameters(int soldierId, SoldierClass soldierClass, Genome genome)
	{
		SoldierClass = soldierClass;
		Genome = genome;
	    SoldierId = soldierId;
	}
    
    public int SoldierId { get; private set; }

	public Genome Genome { get; private set; }

	public SoldierClass SoldierClass { get; private set; }	
}
