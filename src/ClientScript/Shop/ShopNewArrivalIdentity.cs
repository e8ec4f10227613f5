namespace ClientScript.Shop
{
   /// <summary>It identifies a new arrival, an item which can appear in a shop for the first time: a new item, a repriced item or a product with upgraded version.
   /// It also encapsulates information required to decide if an old one becomes aged, since a new particular one becomes current.</summary>
   public abstract class ShopNewArrivalIdentity
   {
      /// <summary>Static equality method which deals with nulls safely.</summary>
      /// <param name="shopNewArrivalIdentity1">NewArrivalIdentity 1.</param>
      /// <param name="shopNewArrivalIdentity2">NewArrivalIdentity 2.</param>
      /// <returns>True, if the specified identities are equal.</returns>
      public static bool Equals(ShopNewArrivalIdentity shopNewArrivalIdentity1, ShopNewArrivalIdentity shopNewArrivalIdentity2)
      {
         // Handles null on either side without calling a member on null; two nulls are equal.
         if (!ReferenceEquals(shopNewArrivalIdentity1, null))
         {
            return shopNewArrivalIdentity1.Equals(shopNewArrivalIdentity2);
         }
         
         if (!ReferenceEquals(shopNewArrivalIdentity2, null))
         {
            return false;
         }

         return true;
      }

      /// <summary>Determines whether the current instance has later version than this specified instance.</summary>
      /// <param name="identity">Another identity with version.</param>
      /// <returns>True, if the current instance has later version.</returns>
      public virtual bool IsNewerThan(ShopNewArrivalIdentity identity)
      {
         // by default there is no versioning and the newer item is considered as an addition,
         // it can be overridden in a subclass to handle different conditions
         return false;
      }

      /// <inheritdoc />
      public abstract override bool Equals(object other);

      /// <inheritdoc />
      public abstract override int GetHashCode();

      #region Operators
      /// <summary>Equals operator.</summary>
      /// <param name="lhs">Shop new arrival identity 1.</param>
      /// <param name="rhs">Shop new arrival identity 2.</param>
      /// <returns>True, if the specified identities are equal.</returns>
      public static bool operator ==(ShopNewArrivalIdentity lhs, ShopNewArrivalIdentity rhs)
      {
         // Calls the static Equals, so comparing with null is valid on either side.
         return Equals(lhs, rhs);
      }

      /// <summary>Not equals operator.</summary>
      /// <param name="lhs">Shop new arrival identity 1.</param>
      /// <param name="rhs">Shop new arrival identity 2.</param>
      /// <returns>True, if the specified identities are not equal.</returns>
      public static bool operator !=(ShopNewArrivalIdentity lhs, ShopNewArrivalIdentity rhs)
      {
         return !Equals(lhs, rhs);
      }
      #endregion
   }
}
