using System;

namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// An amount of the two currencies: Real is the gold bought with real money, Virtual is the cash
    /// earned in the game.
    /// </summary>
    public sealed class Money : IEquatable<Money>
    {
        /// <summary>
        /// No gold and no cash.
        /// </summary>
        public static readonly Money Zero = new Money(0, 0);

        public Money(int real, int @virtual)
        {
            this.Real = real;
            this.Virtual = @virtual;
        }

        /// <summary>
        /// The gold amount.
        /// </summary>
        public int Real { get; private set; }

        /// <summary>
        /// The cash amount.
        /// </summary>
        public int Virtual { get; private set; }

        public static Money operator +(Money left, Money right)
        {
            return new Money(left.Real + right.Real, left.Virtual + right.Virtual);
        }

        public static Money operator -(Money left, Money right)
        {
            return new Money(left.Real - right.Real, left.Virtual - right.Virtual);
        }

        public static bool operator ==(Money left, Money right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(Money left, Money right)
        {
            return !(left == right);
        }

        /// <summary>
        /// True when this amount covers <paramref name="price"/> in both currencies.
        /// </summary>
        public bool IsEnough(Money price)
        {
            return this.Real >= price.Real && this.Virtual >= price.Virtual;
        }

        public bool Equals(Money other)
        {
            return !ReferenceEquals(other, null) && this.Real == other.Real && this.Virtual == other.Virtual;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Money);
        }

        public override int GetHashCode()
        {
            return (this.Real * 397) ^ this.Virtual;
        }

        public override string ToString()
        {
            return string.Format("Real: {0}, Virtual: {1}", this.Real, this.Virtual);
        }
    }
}
