namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// The quality of a chest. Several names stand for one quality: Ordinary is Gold, Good is Star,
    /// Legend is Legendary, Starter and Silver are Novice, Nirvana is Officer, Xmass and Christmas
    /// are Xmas.
    /// </summary>
    public enum ChestQuality
    {
        Gold = 1,
        Ordinary = Gold,
        Star = 2,
        Good = Star,
        Legendary = 3,
        Legend = Legendary,
        Novice = 4,
        Starter = Novice,
        Silver = Novice,
        Officer = 5,
        Nirvana = Officer,
        Xmas = 6,
        Xmass = Xmas,
        Christmas = Xmas,
        Premium = 7,
        PermanentGold = 8,
        PromoGold = 9
    }
}
