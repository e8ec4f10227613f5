using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.PocketTroopers.Common.Configuration
{
    /// <summary>
    /// The rooms of the military base and their improvements.
    /// </summary>
    public sealed class MilitaryBaseConfig
    {
        public IList<RoomConfig> Rooms { get; set; }

        /// <summary>
        /// The room's configuration; an unknown room throws.
        /// </summary>
        public RoomConfig GetRoomConfig(RoomName roomName)
        {
            RoomConfig room = this.Rooms.FirstOrDefault(item => item.Name == roomName);
            if (room == null)
            {
                throw new ArgumentException(string.Format("There is no configuration for the room {0}.", roomName));
            }

            return room;
        }
    }
}
