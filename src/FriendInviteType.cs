public enum FriendInviteType
{
    /// <summary>
    /// Native is 0 and is the value of an unassigned invite type.
    /// </summary>
    Native = 0,
    Custom,
    NotAvailable,

    /// <summary>
    /// The native share sheet under its other name.
    /// </summary>
    System = Native
}
