/*
 * A price value with a currency type, an amount and display text, built from money or player
 * resources and ordered first by type, then by amount.
 */
using System;
using Dranera.PocketTroopers.Common;
public struct Price : IComparable<Price>
{
	public PriceType Type
	{
		get;
		private set;
	}

	public decimal Amount
	{
		get;
		private set;
	}

	public string Formatted
	{
		get;
		private set;
	}

	public bool IsZero
	{
		get
		{
			return Amount == 0m;
		}
	}

	public Price(PriceType type, decimal amount, string formattedPrice)
		: this()
	{
		Type = type;
		Amount = amount;
		Formatted = formattedPrice;
	}

	/// <summary>
	/// Formatted is built from the amount cast to int, so a fraction is dropped from the text while
	/// Amount keeps it.
	/// </summary>
	public Price(PriceType type, decimal amount)
		: this(type, amount, FormatNumberWithDelimiters.GetFormatedDouble((int)amount, ',', '.', 3, 2))
	{
		Type = type;
		Amount = amount;
	}

	public static Price FromMoney(Money money)
	{
		// Real money takes priority when it is positive; otherwise the price is Cash with the
		// Virtual amount, even when that amount is zero.
		if (money.Real > 0)
		{
			return new Price(PriceType.Gold, money.Real);
		}
		return new Price(PriceType.Cash, money.Virtual);
	}

	public static Price FromPlayerResource(PlayerResource resource)
	{
		Price result = FromMoney(resource.Money);
		// A zero money price falls back to Stars; e.g. Real 0, Virtual 0 and SkillPoints 50 gives
		// Stars 50.
		return result.IsZero ? new Price(PriceType.Stars, resource.SkillPoints) : result;
	}

	public int CompareTo(Price other)
	{
		int typeComparison = Type.CompareTo(other.Type);
		return (typeComparison == 0) ? Amount.CompareTo(other.Amount) : typeComparison;
	}
}
