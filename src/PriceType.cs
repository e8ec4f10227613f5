/// <summary>
/// What a price is paid in: cash, gold, stars (skill points) or real currency in the store.
/// </summary>
public enum PriceType
{
    Cash,
    Gold,
    Stars,
    RealCurrency
}
