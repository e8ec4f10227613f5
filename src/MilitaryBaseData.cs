/// <summary>
/// The player's base, held as the given room array without a copy.
/// </summary>
public class MilitaryBaseData
{
	public MilitaryBaseData(RoomData[] rooms)
	{
		Rooms = rooms;
	}

	/// <summary>
	/// Gets the array of base rooms.
	/// </summary>
	public RoomData[] Rooms { get; private set; }
}
