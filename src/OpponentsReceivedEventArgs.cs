/// <summary>
/// Event arguments that hold the array of opponents passed to the constructor.
/// </summary>
public class OpponentsReceivedEventArgs
{
	public OpponentsReceivedEventArgs(OpponentData[] opponents)
	{
		OpponentsInfo = opponents;
	}

	public OpponentData[] OpponentsInfo { get; private set; }
}
