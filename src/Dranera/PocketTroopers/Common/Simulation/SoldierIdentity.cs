using System;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// Names a soldier in a battle: its id and its side. Two identities with the same id and side
    /// are equal, so the identity can key a dictionary.
    /// </summary>
    public sealed class SoldierIdentity : IEquatable<SoldierIdentity>
    {
        public SoldierIdentity(int id, Camp camp)
        {
            this.Id = id;
            this.Camp = camp;
        }

        /// <summary>
        /// The soldier's id within its army.
        /// </summary>
        public int Id { get; private set; }

        public Camp Camp { get; private set; }

        public static bool operator ==(SoldierIdentity left, SoldierIdentity right)
        {
            return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
        }

        public static bool operator !=(SoldierIdentity left, SoldierIdentity right)
        {
            return !(left == right);
        }

        public bool Equals(SoldierIdentity other)
        {
            return !ReferenceEquals(other, null) && this.Id == other.Id && this.Camp == other.Camp;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as SoldierIdentity);
        }

        public override int GetHashCode()
        {
            return (this.Id * 397) ^ (int)this.Camp;
        }

        public override string ToString()
        {
            return string.Format("{0} #{1}", this.Camp, this.Id);
        }
    }
}
