/*
 * Holds a shop product's id, type, display name, description and price; each value is set once in
 * the constructor and has a private setter.
 */
using System;
using Dranera.PocketTroopers.Common;
public class ProductIdentity
{
	public string Id
	{
		get;
		private set;
	}

	public ShopProductType Type
	{
		get;
		private set;
	}

	public string Name
	{
		get;
		private set;
	}

	public string Description
	{
		get;
		private set;
	}

	public Price Price
	{
		get;
		private set;
	}

	public ProductIdentity(string id, ShopProductType type, string name, string description, Price price)
	{
		Id = id;
		Type = type;
		Name = name;
		Description = description;
		Price = price;
	}
}
