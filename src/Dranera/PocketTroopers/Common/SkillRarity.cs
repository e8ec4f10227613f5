namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The rarity of a skill. White and Milspec are Green, Purple and Rare are Violet, Red is Scarlet.
    /// </summary>
    public enum SkillRarity
    {
        Green = 1,
        White = Green,
        Milspec = Green,
        Yellow = 2,
        Orange = 3,
        Violet = 4,
        Purple = Violet,
        Rare = Violet,
        Scarlet = 5,
        Red = Scarlet
    }
}
