using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unity script responsible for instantiation of the required chest card views
/// during loot box opening.
/// </summary>
public sealed class ChestCardsAssembler : MonoBehaviour
{
    #region Inspector fields

    [Tooltip("Array of prefabs of chest cards.")]
    [SerializeField]
    private ChestCardView[] cardPrefabs;

    #endregion

    /// <summary>
    /// The list is shuffled in place, so the caller's rewards list is reordered too.
    /// </summary>
    public IList<ChestCardView> GetCards(IList<ApplicableReward> rewards)
    {
        var result = new List<ChestCardView>();
        rewards.Shuffle();

        // Create cards that will visualize rewards.
        for (int i = 0; i < rewards.Count; i++)
        {
            var cardView = CreateCard(rewards[i]);
            result.Add(cardView);
        }

        return result;
    }

    #region Private methods

    /// <summary>
    /// Creates new card view and initializes it with specified reward.
    /// </summary>
    private ChestCardView CreateCard(ApplicableReward reward)
    {
        // Prefab order decides which view is used when more than one can show the reward, and the
        // first match wins.
        for ( var index = 0; index < cardPrefabs.Length; index++)
        {
            var prefab = cardPrefabs[index];
            if (prefab.CanShow(reward.Components))
            {
                // Each card is a new instance, and it is activated before Setup so the view is
                // live while it is filled.
                var card = UnityEngine.Object.Instantiate(prefab) as ChestCardView;
                card.gameObject.SetActive(true);
                card.Setup(reward);
                return card;
            }
        }

        // Reached when no prefab accepts any of the reward's components.
        throw new ArgumentException("There is no card view capable of visualization of specified reward.");
    }

    #endregion
}
