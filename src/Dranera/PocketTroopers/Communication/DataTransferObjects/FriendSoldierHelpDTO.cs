namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A friend's soldier that can help in battle.
    /// </summary>
    public class FriendSoldierHelpDTO
    {
        /// <summary>
        /// The friend's player id.
        /// </summary>
        public string FriendId { get; set; }

        /// <summary>
        /// The friend's VK id, null if none.
        /// </summary>
        public string FriendVkId { get; set; }

        /// <summary>
        /// The friend's Facebook id, null if none.
        /// </summary>
        public string FriendFacebookId { get; set; }

        /// <summary>
        /// The friend's Game Center id, null if none.
        /// </summary>
        public string FriendGameCenterId { get; set; }

        /// <summary>
        /// The friend's Google Play id, null if none.
        /// </summary>
        public string FriendGoogleId { get; set; }

        /// <summary>
        /// The soldier.
        /// </summary>
        public AbstractSoldierDTO FriendSoldier { get; set; }
    }
}
