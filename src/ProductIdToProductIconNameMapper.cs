/*
 * Maps shop product ids, resource types and chest qualities to icon sprite names. Resource product
 * ids are routed by resource type to a lookup for each currency. Gold and multiplier ids are
 * matched on the segment after the last dot, while cash and stars ids must match whole. Unknown
 * ids fall back to a default sprite and log a warning on the UI channel, an unknown resource type
 * throws, and an unknown chest quality yields an empty string.
 */
using System;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Resources.Shop;
public static class ProductIdToProductIconNameMapper
{
	/// <summary>
	/// Id and icon constants hold the same text as the literal case labels below, so a renamed id
	/// must be changed in both places.
	/// </summary>
	private const string SOME_COINS_PRODUCT_ID = "somecoins";

	private const string BUNCH_OF_COINS_PRODUCT_ID = "bunchofcoins";

	private const string BOX_OF_COINS_PRODUCT_ID = "boxofcoins";

	private const string PILE_OF_COINS_PRODUCT_ID = "pileofcoins";

	private const string CHEST_OF_COINS_PRODUCT_ID = "chestofcoins";

	private const string TON_COINS_PRODUCT_ID = "tonsofcoins";

	private const string CASH_ALLOWANCE_PRODUCT_ID = "Allowance";

	private const string CASH_SALARY_PRODUCT_ID = "Salary";

	private const string CASH_SAFE_DEPOSIT_PRODUCT_ID = "SafeDeposit";

	private const string CASH_BANK_LOAN_PRODUCT_ID = "BankLoan";

	private const string STARS_PACKET_PRODUCT_ID = "StarsPacket";

	private const string STARS_BAG_PRODUCT_ID = "StarsBag";

	private const string STARS_BOX_PRODUCT_ID = "StarsBox";

	private const string STARS_CHEST_PRODUCT_ID = "StarsChest";

	private const string STARS_TON_PRODUCT_ID = "TonsOfStars";

	private const string GOLD_MULTIPLIER_1_PRODUCT_ID = "goldcoin1";

	private const string GOLD_MULTIPLIER_2_PRODUCT_ID = "goldcoin2";

	private const string GOLD_MULTIPLIER_3_PRODUCT_ID = "goldcoin3";

	private const string SOME_COINS_ICON = "SomeCoins";

	private const string BUNCH_OF_COINS_ICON = "BunchOfCoins";

	private const string BOX_OF_COINS_ICON = "BoxOfCoins";

	private const string PILE_OF_COINS_ICON = "PileOfCoins";

	private const string CHEST_OF_COINS_ICON = "ChestOfCoins";

	private const string TON_OF_COINS_ICON = "TonsOfCoins";

	private const string CASH_ALLOWANCE_ICON = "Allowance";

	private const string CASH_SALARY_ICON = "Salary";

	private const string CASH_SAFE_DEPOSIT_ICON = "SafeDeposit";

	private const string CASH_BANK_LOAN_ICON = "BankLoan";

	private const string STARS_PACKET_ICON = "StarsPacket";

	private const string STARS_BAG_ICON = "StarsBag";

	private const string STARS_BOX_ICON = "StarsBox";

	private const string STARS_CHEST_ICON = "StarsChest";

	private const string STARS_TON_ICON = "TonsOfStars";

	private const string GET_MULTIPLIER_1_ICON = "GoldMultiplier1";

	private const string GET_MULTIPLIER_2_ICON = "GoldMultiplier2";

	private const string GOLD_CHEST_ICON = "GoldChest";

	private const string STAR_CHEST_ICON = "StarChest";

	private const string LEGENDARY_CHEST_ICON = "LegendaryChest";

	private const string STARTER_PACK_ICON = "StarterPack";

	private const string OFFICER_PACK_ICON = "OfficerPack";

	private const string XMAS_PACK_ICON = "XmasPack";

	/// <summary>
	/// Dispatches by currency: Cash, SkillPoints and Gold each have their own lookup, and any other
	/// type throws ArgumentException.
	/// </summary>
	public static string GetResourceIconName(string productId, PlayerResourceType resourceType)
	{
		switch (resourceType)
		{
		case PlayerResourceType.Cash:
			return GetCashIcon(productId);
		case PlayerResourceType.SkillPoints:
			return GetSkillPointsIcon(productId);
		case PlayerResourceType.Gold:
			return GetGoldPurchaseIcon(productId);
		default:
			throw new ArgumentException(string.Format("There is no player resource of type {0}", resourceType));
		}
	}

	/// <summary>
	/// Gives the fixed icon of the largest pack for each currency, e.g. Gold gives TonsOfCoins;
	/// other types throw like GetResourceIconName.
	/// </summary>
	public static string GetBiggestResourceAmountIconName(PlayerResourceType resourceType)
	{
		switch (resourceType)
		{
		case PlayerResourceType.Cash:
			return "BankLoan";
		case PlayerResourceType.SkillPoints:
			return "TonsOfStars";
		case PlayerResourceType.Gold:
			return "TonsOfCoins";
		default:
			throw new ArgumentException(string.Format("There is no player resource of type {0}", resourceType));
		}
	}

	public static string GetMultiplierIconName(string productId)
	{
		// Only the text after the last dot is matched, so an id such as a.b.goldcoin2 still
		// matches, and an id without dots is used whole.
		string[] idParts = productId.Split('.');
		string lastIdPart = idParts[idParts.Length - 1];
		switch (lastIdPart)
		{
		case "goldcoin1":
			return "GoldMultiplier1";
		case "goldcoin2":
		// The second and third multipliers share the GoldMultiplier2 icon.
		case "goldcoin3":
			return "GoldMultiplier2";
		default:
			// Unknown multiplier ids fall back to GoldMultiplier2 and log a warning.
			string spriteName = "GoldMultiplier2";
			Logger.LogWarning(string.Format("Sprite name {0} corresponds to the product id {1}", spriteName, productId), "UI");
			return spriteName;
		}
	}

	/// <summary>
	/// Each known chest quality has one icon; any other value returns an empty string rather than
	/// throwing, unlike the resource lookups.
	/// </summary>
	public static string GetChestIconName(ChestQuality chestQuality)
	{
		switch (chestQuality)
		{
		case ChestQuality.Ordinary:
			return "GoldChest";
		case ChestQuality.Good:
			return "StarChest";
		case ChestQuality.Legend:
			return "LegendaryChest";
		case ChestQuality.Starter:
			return "StarterPack";
		case ChestQuality.Officer:
			return "OfficerPack";
		case ChestQuality.Xmas:
			return "XmasPack";
		default:
			return string.Empty;
		}
	}

	private static string GetSkillPointsIcon(string productId)
	{
		string spriteName;
		// Stars ids are compared whole and case-sensitively; default is written first, but it runs
		// only when no case matches.
		switch (productId)
		{
		default:
			// Unknown stars ids use the StarsPacket icon and log a warning.
			spriteName = "StarsPacket";
			Logger.LogWarning(string.Format("Sprite name {0} corresponds to the product id {1}", spriteName, productId), "UI");
			break;
		case "StarsPacket":
			spriteName = "StarsPacket";
			break;
		case "StarsBag":
			spriteName = "StarsBag";
			break;
		case "StarsBox":
			spriteName = "StarsBox";
			break;
		case "StarsChest":
			spriteName = "StarsChest";
			break;
		case "TonsOfStars":
			spriteName = "TonsOfStars";
			break;
		}
		return spriteName;
	}

	private static string GetCashIcon(string productId)
	{
		string spriteName;
		// Cash ids also match whole; unknown ones get the Allowance icon and a warning.
		switch (productId)
		{
		default:
			spriteName = "Allowance";
			Logger.LogWarning(string.Format("Sprite name {0} corresponds to the product id {1}", spriteName, productId), "UI");
			break;
		case "Allowance":
			spriteName = "Allowance";
			break;
		case "Salary":
			spriteName = "Salary";
			break;
		case "SafeDeposit":
			spriteName = "SafeDeposit";
			break;
		case "BankLoan":
			spriteName = "BankLoan";
			break;
		}
		return spriteName;
	}

	private static string GetGoldPurchaseIcon(string productId)
	{
		// Gold ids are matched on their last dot-separated segment, e.g. x.boxofcoins gives
		// BoxOfCoins; unknown segments fall back to SomeCoins with a warning.
		string[] idParts = productId.Split('.');
		string lastIdPart = idParts[idParts.Length - 1];
		string spriteName;
		switch (lastIdPart)
		{
		case "somecoins":
			spriteName = "SomeCoins";
			break;
		case "bunchofcoins":
			spriteName = "BunchOfCoins";
			break;
		case "boxofcoins":
			spriteName = "BoxOfCoins";
			break;
		case "pileofcoins":
			spriteName = "PileOfCoins";
			break;
		case "chestofcoins":
			spriteName = "ChestOfCoins";
			break;
		case "tonsofcoins":
			spriteName = "TonsOfCoins";
			break;
		default:
			spriteName = "SomeCoins";
			Logger.LogWarning(string.Format("Sprite name {0} corresponds to the product id {1}", spriteName, productId), "UI");
			break;
		}
		return spriteName;
	}
}
