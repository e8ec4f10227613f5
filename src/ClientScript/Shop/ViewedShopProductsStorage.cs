namespace ClientScript.Shop
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using Dranera.PocketTroopers.Common;
   using UnityEngine;
   using Dranera.PocketTroopers;
   using Logger = global::Logger;
   using SerializationException = System.Runtime.Serialization.SerializationException;

   /// <summary>Provides information about the new arrivals in the shop.
   /// Each item of the shop can have an exactly one mark, that item is not new.
   /// Each mark is bound to a specific player.
   /// Several marks may exist for one item representing different changes of the item.
   /// A mark becomes aged and does not play any role any more
   /// as soon as corresponding shop item ceases to be new after the version upgrade.</summary>
   public sealed class ViewedShopProductsStorage : LazyPersistentSingleton<ViewedShopProductsStorage>
   {
      /// <summary>
      /// Lazily loaded from PlayerPrefs; may be null until Awake runs or the property is first
      /// read.
      /// </summary>
      private List<NewArrivalViewedMarker> productMarkers;
      private readonly JSONSerializer serializer = new JSONSerializer();

      /// <summary>Initializes a new instance of the <see cref="ViewedShopProductsStorage"/> class.</summary>
      public ViewedShopProductsStorage()
      {
      }

      /// <summary>
      /// Loads on first access so calls made before Awake still see the stored markers rather than
      /// an empty list.
      /// </summary>
      private List<NewArrivalViewedMarker> ProductMarkers
      {
         get
         {
            if (this.productMarkers == null)
            {
               this.productMarkers = this.LoadNewArrivalsList();
            }

            return this.productMarkers;
         }
      }

      #region Unity events
      private void Awake()
      {
         // Reloads unconditionally, replacing any list the property built before Awake.
         this.productMarkers = this.LoadNewArrivalsList();
      }

      [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "Unity event.")]
      private void OnLevelWasLoaded(int levelIndex)
      {
         // The list lives only in memory between saves, so it is flushed on every scene load,
         // pause and quit.
         this.StoreNewArrivalsList();
      }

      private void OnApplicationPause(bool isPaused)
      {
         // Only the transition into pause saves; resuming has nothing new to persist.
         if (isPaused)
         {
            this.StoreNewArrivalsList();
         }
      }

      /// <summary>Called when the application is quit.</summary>
      protected override void OnApplicationQuit()
      {
         base.OnApplicationQuit();

         this.StoreNewArrivalsList();
      }
      #endregion

      /// <summary>It determines whether the item designated by the specified identity has been viewed.</summary>
      /// <param name="identity">The new arrival identity.</param>
      /// <returns>True, if the shop item has been viewed.</returns>
      public bool IsViewed(ShopNewArrivalIdentity identity)
      {
         AssertUtils.NotNull(identity, "ShopNewArrivalIdentity");

         var productMarker = this.GetMarker(identity);
         return productMarker != null;
      }

      /// <summary>Marks the specified new arrival as viewed.</summary>
      /// <param name="identity">The new arrival identity.</param>
      public void StoreViewed(ShopNewArrivalIdentity identity)
      {
         AssertUtils.NotNull(identity, "ShopNewArrivalIdentity");

         // Older markers of the current player that this identity supersedes are dropped first, so
         // only the newest version of an item stays marked.
         this.RemoveReplacedProducts(identity);
         // No duplicate check: storing the same identity twice adds a second marker.
         this.AddMarker(identity);
      }

      private void AddMarker(ShopNewArrivalIdentity identity)
      {
         var playerId = this.GetPlayerId();
         var productMarker = new NewArrivalViewedMarker(playerId, identity);
         this.ProductMarkers.Add(productMarker);
      }

      private void RemoveReplacedProducts(ShopNewArrivalIdentity identity)
      {
         // Matches are collected first and removed afterwards because removing from a List while
         // enumerating it throws.
         var replacedProducts = new List<NewArrivalViewedMarker>(this.ProductMarkers.Count);
         foreach (var productMarker in this.ProductMarkers)
         {
            // Markers of other players on the same device are never removed here.
            bool isMarkerRelatedToCurrentPlayer = productMarker.PlayerId == this.GetPlayerId();
            if (isMarkerRelatedToCurrentPlayer && identity.IsNewerThan(productMarker.NewArrivalIdentity))
            {
               replacedProducts.Add(productMarker);
            }
         }

         foreach (var replacedProduct in replacedProducts)
         {
            this.ProductMarkers.Remove(replacedProduct);
         }
      }

      private NewArrivalViewedMarker GetMarker(ShopNewArrivalIdentity identity)
      {
         var playerId = this.GetPlayerId();
         // Uses the identity's overloaded == so a marker matches by value, not by reference.
         return this.ProductMarkers.Find(
            marker => marker.NewArrivalIdentity == identity && marker.PlayerId == playerId);
      }

      #region Storage
      private List<NewArrivalViewedMarker> LoadNewArrivalsList()
      {
         // A missing key, empty text or failed deserialization all yield an empty list, so the
         // storage never returns null.
         string newArrivalsList = PlayerPrefs.GetString("ShopNewArrivals", string.Empty);
         if (!string.IsNullOrEmpty(newArrivalsList))
         {
            var newArrivalsListDeserialized = this.DeserializeNewArrivalsList(newArrivalsList);
            if (newArrivalsListDeserialized != null)
            {
               return newArrivalsListDeserialized;
            }
         }

         return new List<NewArrivalViewedMarker>();
      }

      private List<NewArrivalViewedMarker> DeserializeNewArrivalsList(string newArrivalsListSerialized)
      {
         try
         {
            return this.serializer.Deserialize<List<NewArrivalViewedMarker>>(newArrivalsListSerialized);
         }
         catch (SerializationException exception)
         {
            // Only SerializationException is caught; other exceptions propagate out of loading.
            Logger.LogError("Exception while deserializing the list of shop's new arrivals: " + exception.Message, "UNGROUPED");
            return new List<NewArrivalViewedMarker>();
         }
      }

      private void StoreNewArrivalsList()
      {
         string newArrivalsListSerialized = this.SerializeNewArrivalsList(this.ProductMarkers);

         PlayerPrefs.SetString("ShopNewArrivals", newArrivalsListSerialized);
         PlayerPrefs.Save();
      }

      private string SerializeNewArrivalsList(List<NewArrivalViewedMarker> productsIds)
      {
         try
         {
            return this.serializer.Serialize(productsIds);
         }
         catch (SerializationException exception)
         {
            Logger.LogError("Exception while serializing the list of shop's new arrivals: " + exception.Message, "UNGROUPED");
            // On failure an empty string is stored, which the next load treats as no markers.
            return string.Empty;
         }
      }
      #endregion

      private string GetPlayerId()
      {
         // Markers are keyed by the player id at call time, so switching accounts changes which
         // markers apply.
         return GameContext.Game.Player.Id;
      }

      private sealed class NewArrivalViewedMarker
      {
         public NewArrivalViewedMarker(string playerId, ShopNewArrivalIdentity newArrivalIdentity)
         {
            this.PlayerId = playerId;
            this.NewArrivalIdentity = newArrivalIdentity;
         }

         public string PlayerId { get; private set; }

         public ShopNewArrivalIdentity NewArrivalIdentity { get; private set; }
      }
   }
}
