namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A cell of the battle grid.
    /// </summary>
    public struct Position
    {
        public Position(int x, int y)
            : this()
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// The column.
        /// </summary>
        public int X { get; set; }

        /// <summary>
        /// The row.
        /// </summary>
        public int Y { get; set; }

        public override string ToString()
        {
            return string.Format("({0}, {1})", this.X, this.Y);
        }
    }
}
