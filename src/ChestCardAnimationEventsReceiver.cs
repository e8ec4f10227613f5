/*
 * Relays two parameterless callbacks as the CardFrontAppeared and CardBroughtIn events, raising
 * each only when it has subscribers.
 */
using System;
using UnityEngine;

public class ChestCardAnimationEventsReceiver : MonoBehaviour
{
	public event Action CardFrontAppeared;

	public event Action CardBroughtIn;

	private void OnCardFrontAppeared()
	{
		if (CardFrontAppeared != null)
		{
			CardFrontAppeared();
		}
	}

	private void OnCardBroughtIn()
	{
		if(CardBroughtIn != null)
		{
			CardBroughtIn();
		}
	}
}
