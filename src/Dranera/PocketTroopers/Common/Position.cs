/*
 * A grid cell compared by value: two positions are equal when both column and row match, and the
 * operators, Equals and the hash all follow that rule.
 */
using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A cell of the battle grid.
    /// </summary>
    public struct Position : IEquatable<Position>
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

        public static bool operator ==(Position left, Position right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Position left, Position right)
        {
            return !left.Equals(right);
        }

        public bool Equals(Position other)
        {
            return this.X == other.X && this.Y == other.Y;
        }

        public override bool Equals(object obj)
        {
            // A boxed Position of the same cell is equal; null or any other type is not.
            return obj is Position && this.Equals((Position)obj);
        }

        public override int GetHashCode()
        {
            // Swapped cells differ, e.g. (1, 2) gives 397 ^ 2 = 399 while (2, 1) gives 794 ^ 1 =
            // 795.
            return (this.X * 397) ^ this.Y;
        }

        public override string ToString()
        {
            return string.Format("({0}, {1})", this.X, this.Y);
        }
    }
}
