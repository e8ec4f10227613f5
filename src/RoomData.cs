/*
 * A base room identified by name, holding at most one improvement per improvement name in a
 * private dictionary.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.PocketTroopers.Common;

public class RoomData
{
	private readonly IDictionary<RoomImprovementName, RoomImprovementData> improvements = new Dictionary<RoomImprovementName, RoomImprovementData>();

	public RoomData(RoomName id)
	{
		Id = id;
	}

	public RoomName Id { get; private set; }

	/// <summary>
	/// Copies the values into a new array on each read, so edits to the array never reach the room.
	/// </summary>
	public RoomImprovementData[] Improvements { get { return improvements.Values.ToArray(); }}

	public void AddImprovement(RoomImprovementData data)
	{
		// Dictionary.Add throws ArgumentException when an improvement with the same name is
		// already stored.
		improvements.Add(data.Name, data);
	}

	public RoomImprovementData GetImprovementData(RoomImprovementName improvementId)
	{
		return FindImprovementData(improvements, improvementId);
	}

	private RoomImprovementData FindImprovementData(IDictionary<RoomImprovementName, RoomImprovementData> source, RoomImprovementName improvementId)
	{
		RoomImprovementData result;
		// TryGetValue leaves result null when the name is missing, so lookups return null instead
		// of throwing.
		source.TryGetValue(improvementId, out result);

		return result;
	}
}
