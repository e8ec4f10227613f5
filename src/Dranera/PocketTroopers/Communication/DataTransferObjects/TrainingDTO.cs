using System.Collections.Generic;
using Dranera.PocketTroopers.Common;

namespace Dranera.PocketTroopers.Communication.DataTransferObjects
{
    /// <summary>
    /// A soldier's training: its number, the time left and how the training points are spread.
    /// </summary>
    public class TrainingDTO
    {
        /// <summary>
        /// The training time left.
        /// </summary>
        public QuickTimer Timer { get; set; }

        /// <summary>
        /// The number of the current training.
        /// </summary>
        public int Number { get; set; }

        /// <summary>
        /// The training points given to each parameter.
        /// </summary>
        public IDictionary<BaseParameter, int> ParametersDistribution { get; set; }
    }
}
