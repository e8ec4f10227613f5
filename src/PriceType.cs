/// <summary>
/// What a price is paid in
/// </summary>
public enum PriceType
{
     cash,
     gold,
     stars (skill points) or real currency in the store.:Cash,
    Gold,
    Stars,
    RealCurrency
}
