namespace Dranera.PocketTroopers.Models.Basic
{
    /// <summary>
    /// Arithmetic helpers.
    /// </summary>
    public static class Maths
    {
        /// <summary>
        /// The largest multiple of step that is not above value, e.g. 250 with a step of 100 gives 200.
        /// </summary>
        public static int ClosestLower(int value, int step)
        {
            int remainder = value % step;
            if (remainder < 0)
            {
                remainder += step;
            }

            return value - remainder;
        }
    }
}
