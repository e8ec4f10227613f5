namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A soldier's class. Values 1 to 8 are the ordinary player classes (the face atlas has a cell for
    /// each); every one of them also has its class-family name (DemolitionClass is Commando, and so on).
    /// The family levels, the legendary classes (CheGuevara, also named Che and CHE) and the enemy
    /// classes follow.
    /// </summary>
    public enum SoldierClass
    {
        Commando = 1,
        Scout = 2,
        Armor = 3,
        Sniper = 4,
        Medic = 5,
        Heavy = 6,
        Assault = 7,
        Attacker = 8,
        DemolitionClass = Commando,
        CollectorClass = Scout,
        SappersClass = Armor,
        MarksmenClass = Sniper,
        DocClass = Medic,
        GunnerClass = Heavy,
        AssaultClass = Assault,
        NewRecruitClass = Attacker,
        AssaultClassLevel1 = 9,
        AssaultClassLevel2 = 10,
        AssaultClassLevel3 = 11,
        CollectorClassLevel1 = 12,
        CollectorClassLevel2 = 13,
        CollectorClassLevel3 = 14,
        DemolitionClassLevel1 = 15,
        DemolitionClassLevel2 = 16,
        DemolitionClassLevel3 = 17,
        DocClassLevel1 = 18,
        DocClassLevel2 = 19,
        DocClassLevel3 = 20,
        GunnerClassLevel1 = 21,
        GunnerClassLevel2 = 22,
        GunnerClassLevel3 = 23,
        MarksmenClassLevel1 = 24,
        MarksmenClassLevel2 = 25,
        MarksmenClassLevel3 = 26,
        NewRecruitClassLevel1 = 27,
        NewRecruitClassLevel2 = 28,
        Sergeant = 29,
        Spy = 30,
        Trooper = 31,
        Mercenary = 32,
        Legendary = 40,
        CheGuevara = 41,
        Che = CheGuevara,
        CHE = CheGuevara,
        Ninja = 42,
        Enemy = 50,
        CheGuevaraAI = 51,
        EnemyMarySue = 52,
        EnemySergeant = 53,
        EnemyMike = 54,
        EnemyMary = 55,
        EnemyCat = 56,
        EnemyHamster = 57
    }
}
