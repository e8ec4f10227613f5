namespace Dranera.PocketTroopers
{
    using System;

    using Dranera.PocketTroopers.Common;

    using UnityEngine;

    /// <summary>
    /// A part of a room that the base shows once an improvement has reached a level, e.g. a new bed
    /// of the warehouse.
    /// </summary>
    [Serializable]
    public sealed class RoomImprovementPartIdentity
    {
        [SerializeField]
        private RoomImprovementName improvementName;

        [SerializeField]
        private int level;

        /// <summary>
        /// Gets the improvement that shows the part.
        /// </summary>
        public RoomImprovementName ImprovementName
        {
            get { return this.improvementName; }
        }

        /// <summary>
        /// Gets the improvement level from which the part is shown.
        /// </summary>
        public int Level
        {
            get { return this.level; }
        }
    }
}
