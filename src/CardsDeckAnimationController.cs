/*
 * Lays out a set of card controllers in a row between two anchor transforms, reveals them with a
 * short stagger, and then hands them out one at a time. SetupCards must run before RevealCards,
 * because the reveal walks the chestCards list it fills. A card enters the show queue only when
 * its own Revealed event fires, so ShowNextCard sees cards in the order their reveal animations
 * finish, and CardsRevealed fires once every card has reported. Only one card is current at a
 * time: HideCurrentCard must clear it before ShowNextCard brings in another.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class CardsDeckAnimationController : MonoBehaviour
{
    private const float CARD_SHIFT_DURATION = 0.2f;
    private const float REVEAL_DELAY = 0.04f;

    [SerializeField]
    private Transform left;
    [SerializeField]
    private Transform right;
    [SerializeField]
    private Transform cardsRoot;

    private CardAnimationController currentCard;
    /// <summary>
    /// Counts down in the reveal handler and fires CardsRevealed when it reaches zero.
    /// </summary>
    private int cardsLeftToReveal;
    private Coroutine revealCardsCoroutine;

    private readonly List<CardAnimationController> chestCards = new List<CardAnimationController>();
    private readonly Queue<CardAnimationController> cardsToShow = new Queue<CardAnimationController>();

    public event Action CardsRevealed;

    /// <summary>
    /// Drops only when a shown card is hidden, not when it is brought in.
    /// </summary>
    public int CardsLeftToShow { get; private set; }

    public void SetupCards(IEnumerable<CardAnimationController> cards)
    {
        chestCards.Clear();
        cardsToShow.Clear();
        chestCards.AddRange(cards);

        int cardsCount = chestCards.Count;

        Vector3 startCardPosition = left.localPosition;
        // Spacing between neighbouring cards along x, e.g. left x = 2, right x = -2 and 5 cards
        // give a step of 1 and positions 2, 1, 0, -1, -2.
        float stepToMove = (left.localPosition.x - right.localPosition.x) / (cardsCount - 1);

        foreach (CardAnimationController card in chestCards)
        {
            card.transform.parent = cardsRoot;
            card.transform.localPosition = startCardPosition;
            card.transform.localRotation = Quaternion.identity;

            startCardPosition -= new Vector3(stepToMove, 0, 0);

            card.InitialLoop();
        }

        cardsLeftToReveal = cardsCount;
        CardsLeftToShow = cardsCount;
    }

    public void RevealCards()
    {
        revealCardsCoroutine = StartCoroutine(RevealCardsCoroutine(chestCards));
    }

    public void HideCurrentCard()
    {
        if (currentCard != null)
        {
            currentCard.Hide();
            CardsLeftToShow--;
            currentCard = null;
        }
    }

    public void ShowNextCard()
    {
        if (currentCard == null && cardsToShow.Count > 0)
        {
            currentCard = cardsToShow.Dequeue();
            currentCard.BringIn();

            // Once a card is out, the next waiting card slides to the left anchor.
            if (cardsToShow.Count > 0)
            {
                ShiftNextCardToLeft();
            }
        }
    }

    public void ClearCards()
    {
        chestCards.Clear();
        cardsToShow.Clear();
        currentCard = null;

        if (revealCardsCoroutine != null)
        {
            StopCoroutine(revealCardsCoroutine);
        }
    }

    private IEnumerator RevealCardsCoroutine(IEnumerable<CardAnimationController> cards)
    {
        foreach (CardAnimationController chestCardView in cards)
        {
            chestCardView.Reveal();
            // The handler removes itself, so each card is counted and enqueued once per reveal.
            chestCardView.Revealed += ChestCardView_RevealAnimationFinished;

            yield return new WaitForSeconds(REVEAL_DELAY);
        }

        // Cleared here so that ClearCards stops only a reveal that is still running.
        revealCardsCoroutine = null;
    }

    private void ChestCardView_RevealAnimationFinished(CardAnimationController card)
    {
        card.Revealed -= ChestCardView_RevealAnimationFinished;
        card.IdleLoop();

        cardsLeftToReveal--;
        cardsToShow.Enqueue(card);

        if (cardsLeftToReveal == 0)
        {
            OnCardsRevealed();
        }
    }

    private void ShiftNextCardToLeft()
    {
        if (cardsToShow.Count > 0)
        {
            // Uses the anchor's world position, while SetupCards places cards by local position.
            iTween.MoveTo(cardsToShow.Peek().gameObject, left.position, CARD_SHIFT_DURATION);
        }
    }

    private void OnCardsRevealed()
    {
        var handler = CardsRevealed;
        if (handler != null)
        {
            handler();
        }
    }
}
