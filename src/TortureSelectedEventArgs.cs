/// <summary>
/// Immutable carrier of a torture selection: the offense and defense setups plus the mortal and
/// critical flags, set once by the constructor and read by the controller's Execute handler.
/// </summary>
public class TortureSelectedEventArgs
{
	public TortureAssembleData TortureOffenseData { get; private set; }

	public TortureAssembleData TortureDefenseData { get; private set; }

	public bool IsTortureMortal { get; private set; }

	public bool IsTortureCritical { get; private set; }

	public TortureSelectedEventArgs(TortureAssembleData tortureOffenseData, TortureAssembleData tortureDefenseData, bool isTortureMortal, bool isTortureCritical)
	{
		TortureOffenseData = tortureOffenseData;
		TortureDefenseData = tortureDefenseData;
		IsTortureMortal = isTortureMortal;
		IsTortureCritical = isTortureCritical;
	}
}
