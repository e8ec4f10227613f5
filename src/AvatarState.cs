/// <summary>
/// Normal is 0, so an unassigned state shows the avatar as healthy.
/// </summary>
public enum AvatarState
{
    /// <summary>
    /// Soldiers will see the avatar like heal.
    /// </summary>
	Normal,

    /// <summary>
    /// Soldiers will see the avatar like wounded.
    /// </summary>
	Wounded,

	Undefined,

	Alive = Normal,

	Default = Normal,

	Healing = Wounded,

    /// <summary>
    /// A soldier who fell in the battle comes out of it wounded.
    /// </summary>
	Dead = Wounded,
}
