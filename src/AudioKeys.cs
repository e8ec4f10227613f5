/// <summary>
/// Maps game concepts to audio keys: it declares the enums that name music, battle, environment, UI
/// and cutscene sounds, and static lookups that turn a scene, a weapon attack, a soldier class or a
/// resource type into one of those keys. The lookups are plain switches with no shared state. Input
/// they do not list either yields a None member or throws ArgumentOutOfRangeException, depending on
/// the method. The weapon lookups give up to three keys per attack: one for the attack itself, one
/// for the hit on the target and one for an extra hit effect. For a few guns, the burst size
/// chooses between a short and a long variant.
/// </summary>
public static class AudioKeys {
    /// <summary>
    /// Values are implicit, so None is 0 and each later member is one more than the one before it.
    /// Inserting a member in the middle renumbers everything after it, which changes the meaning of
    /// any value Unity has already stored as an integer for a serialized field of this type.
    /// </summary>
    public enum MusicKey {
        None,
        InGame,
        Battle,
        Desert,
        London,
        Mexico,
        NewYork,
        Paris,
        Tokyo,
        Ladder,
        Jungle,
        LadderXmass
    }

    /// <summary>
    /// Kept apart from MusicKey, so a clip key cannot be passed where a music key is expected
    /// without a cast; None is 0 here too.
    /// </summary>
    public enum MusicClipKey {
        None,
        MilitaryBaseIndoor,
        MilitaryBaseOutdoor
    }

    /// <summary>
    /// Every member has an explicit value, so existing numbers stay fixed when members are added,
    /// and they stay matched to any integer Unity has stored for a serialized field of this type. A
    /// new member keeps that true only if it takes an unused number. The numbers are not
    /// contiguous: no member has 38, and the list jumps from Teleport = 37 to Suffer = 39.
    /// </summary>
    public enum BattleSfx {
        None = 0,
        Knife = 1,
        AssaultRifle = 2,
        Minigun = 3,
        RocketLauncher = 4,
        SniperRifle = 5,
        ShotgunMark1 = 6,
        ArmyGun = 7,
        ShotgunMark2 = 8,
        ShotgunMark3 = 9,
        MolotovCocktail = 10,
        BlindnessGrenade = 11,
        DeafenGrenade = 12,
        Quadrocopter = 13,
        ShockingLauncher = 14,
        ShockingLauncherHit = 15,
        NapalmLauncher = 16,
        NapalmLauncherHit = 17,
        Stone = 18,
        Shocker = 19,
        Crossbow = 20,
        LaserRifle = 21,
        Net = 22,
        Magnum = 23,
        SignalGun = 24,
        Barret = 25,
        DeafenBlindnessGrenade = 26,
        DeafenBlindnessGrenadeMiss = 27,
        DeafenGrenadeHit = 28,
        BlindnessGrenadeHit = 29,
        MolotovCocktailHit = 30,
        RocketLauncherHit = 31,
        SignalGunHit = 32,
        StoneHit = 33,
        StoneFatal = 34,
        FacePunch = 35,
        KnifeFatal = 36,
        Teleport = 37,
        Suffer = 39,
        Regeneration = 40,
        DeathEnemy = 41,
        DeathTrooper = 42,
        AssaultRifle4Short = 43,
        Magnum2 = 44,
        Minigun4Long = 45,
        RocketLauncher2 = 46,
        ShotgunMark4 = 47,
        SniperRifle3 = 48,
        AssaultRifle4Long = 49,
        Minigun4Short = 50,
        RocketLauncher2Hit = 51,
        AfghanSyndrome = 52,
        Provocation = 53,
        Invisibility = 54,
        Katana01 = 55,
        Katana02 = 56,
        Katana03 = 57,
        KatanaIdle = 58,
        VacuumGrenadeHit = 59,
        AnEyeForAnEye = 60,
        ReflectDamage = 61,
        InstantKarma = 62,
        InstantKarmaPlant = 63,
        InstantKarmaWeight = 64,
        InstantKarmaBooks = 65,
        InstantKarmaBall = 66,
        InstantKarmaAnvil = 67,
        InstantKarmaTV = 68,
        Bleeding = 69,
        GatlingLaser = 70,
        Guitar1 = 71,
        Guitar2 = 72,
        DoubleTrouble = 73,
        AssaultRifleF2000 = 74,
        AssaultRifleF2000UnderbarrelGrenade = 75,
        AssaultRifleF2000Ricochet = 76,
        GatlingLaserIdle = 77,
        AssaultRifleF2000GrenadeHit = 78, // взрыв от F2000
        HookShotgunShot = 79,
        HookShotgunHook = 80,
        AssaultRifleM14Long = 81,
        AssaultRifleM14Short = 82,
        MotorbikeMoving = 83,
        MotorbikeBrake = 84
    }

    /// <summary>
    /// The explicit values matter because AmbientSoundTrigger, EnvironmentSfxTrigger and
    /// EnvironmentPeriodicalSfxTrigger hold this type in serialized fields, which Unity stores as
    /// integers; renumbering a member changes which sound those scene objects play. No member has
    /// the value 6. EnvironmentSfxTrigger.PlaySFXWithKey also parses members by name, so renaming a
    /// member breaks any string that spells the old name.
    /// </summary>
    public enum EnvironmentSfx {
        None = 0,
        GetFree10Dollars = 1,
        SafeLocked = 2,
        Sonar = 3,
        Barbell = 4,
        PowerStation = 5,
        RunningTrack = 7,
        Aquarium = 8,
        Clock = 9,
        Pulse = 10,
        Skeleton = 11,
        DDR = 12,
        Fridge = 13,
        Snoring = 14,
        Tap = 15,
        Whistle = 16,
        Helicopter = 17,
        CashPrinterLevel1 = 18,
        CashPrinterLevel2 = 19,
        CashPrinterLevel3 = 20,
        CashPrinterLevel4 = 21,
        CashPrinterLevel5 = 22,
        TV = 23,
        Muttering = 24,
        SufferInHospital = 25,
        Gyro = 26,
        GyroStart = 27,
        BattleStreet = 28,
        LadderBackground = 29,
        LadderLightning = 30,
        LadderPlatformStart = 31,
        LadderPlatformStop = 32,
        RocketLauncherHit = 33,
        BoxIdle = 34,
        BoxSingle = 35,
        BoxDouble = 36,
        BoxTripple = 37,
        Quartz = 38,
        PopCorn = 39,
        Majunji = 40,
        Jenga = 41,
        CatSleep01 = 42,
        CatSleep01Rare = 43,
        CatSleep02Rare = 44,
        CatSleep03Rare = 45,
        CatScare = 46,
        HamsterIdle = 47,
        HamsterIdleRare = 48,
        HamsterOnTap = 49,
        CatVanish = 50,
        HamsterRun = 51,
        JungleBackground = 52,
        ChestStart = 53,
        ChestStop = 54,
        WorkbechStart = 55,
        WorkbechReset = 56
    }

    /// <summary>
    /// ButtonSound exposes public fields of this type, so these explicit values are what Unity
    /// stores for them. Members are numbered by value, not by where they appear: NoSound sits
    /// between 41 and 42 but is 0.
    /// </summary>
    public enum UISfx {
        None = 0,
        ButtonClick = 1,
        GatesOpen = 2,
        GatesClose = 3,
        SkillsCombine = 4,
        Defeat = 5,
        Victory = 6,
        Focus = 7,
        DogWrraf = 8,
        FocusCommando = 9,
        FocusRocketeer = 10,
        FocusScout = 11,
        FocusSniper = 12,
        FocusSpy = 13,
        FocusTrooper = 14,
        TacticResurrection = 15,
        TacticSelectEnemy = 16,
        TacticSelectTrooper = 17,
        Airstrike = 18,
        Money = 19,
        Upgrade = 20,
        LevelUp = 21,
        XpUp = 22,
        CollectCash = 23,
        CollectGold = 24,
        CollectSkillPoints = 25,
        FocusCheGuevara = 26,
        ShowBonusReward = 27,
        ThreeDTouch = 28,
        MultiplierInfoPopup = 29,
        CollectChestStart = 30,
        CollectChestStop = 31,
        ChestInfoPopup = 32,
        ChestFall = 33,
        ChestOpenCardsIn = 34,
        ChestCardBigLights = 35,
        ChestCardSmallLights = 36,
        ChestCardNext = 37,
        ChestCardEpicIn = 38,
        CollectSkill = 39,
        ChestFallXmass = 40,
        ChestOpenCardsInXmass = 41,
        /// <summary>
        /// An alias with the same value 0 as None, not a separate sound. Comparisons against None,
        /// such as those in ButtonSound, treat it exactly like None, and turning the value 0 back
        /// into text may give either name.
        /// </summary>
        NoSound = None,
        caseReward1 = 42,
        caseReward2 = 43,
        WorkbechChestSet = 44,
        WorkbechChestSetXmass = 45,
        ChestOpen = 46,
        ChestOpenXmass = 47
    }

    /// <summary>
    /// Values are implicit, so None is not 0 here: it is 8, after the first eight cutscenes, and
    /// CutsceneCheReveal is 9. A default field of this type, such as an unset serialized field in
    /// CutsceneSoundTrigger, therefore holds Cutscene1, not None. Inserting a member before None
    /// shifts every later value.
    /// </summary>
    public enum Cutscenes {
        Cutscene1,
        Cutscene2,
        CutsceneSpyResque,
        CutsceneHypnosys1,
        CutsceneHypnosys2,
        CutsceneFinal,
        CutsceneCommandoReturn,
        CutsceneOpening,
        None,
        CutsceneCheReveal
    }

    /// <summary>
    /// None is 0 and the other members run from 1 to 9 with no gaps.
    /// </summary>
    public enum Bus {
        None = 0,
        UI = 1,
        WEAPONS = 2,
        AMBIENT = 3,
        CommandCenter = 4,
        Gym = 5,
        Hospital = 6,
        Lounge = 7,
        TrainingField = 8,
        FocusTrooper = 9
    }

    /// <summary>
    /// Picks the intro track for a battle scene. The five city scenes and MultiwaveDesert each get
    /// their own track, while both helicarrier scenes and the jungle scene map to None through
    /// their own cases rather than by falling through. Every other scene, such as Start,
    /// MilitaryBase or any cutscene, throws, so a caller such as BattleIntroSoundTrigger fails in
    /// Start when placed in those scenes. Examples: Scene.Paris gives MusicKey.Paris,
    /// Scene.MultiwaveHelicarrierChristmas gives None, and Scene.MilitaryBase throws.
    /// </summary>
    public static AudioKeys.MusicKey GetBattleIntroByScene(Scene scene) {
        switch (scene) {
            case Scene.NewYork:
                return AudioKeys.MusicKey.NewYork;
            case Scene.London:
                return AudioKeys.MusicKey.London;
            case Scene.Paris:
                return AudioKeys.MusicKey.Paris;
            case Scene.Mexico:
                return AudioKeys.MusicKey.Mexico;
            case Scene.Tokyo:
                return AudioKeys.MusicKey.Tokyo;
            case Scene.MultiwaveDesert:
                return AudioKeys.MusicKey.Desert;
            case Scene.MultiwaveHelicarrier:
            case Scene.MultiwaveHelicarrierChristmas:
                return AudioKeys.MusicKey.None;
            case Scene.MultiwaveJungle:
                return AudioKeys.MusicKey.None;
            default:
                throw new System.ArgumentOutOfRangeException("scene");
        }
    }

    /// <summary>
    /// Chooses the main music for a scene. Unknown, Start, MilitaryBase, DebugStart and
    /// Registration share InGame. The city battles and MultiwaveDesert share the single Battle
    /// track, unlike GetBattleIntroByScene, which gives each its own intro. The helicarrier pair
    /// splits into Ladder and LadderXmass, and the jungle gets Jungle. Cutscene scenes and
    /// Initialization return None. A Scene value not listed throws, with the value appended to the
    /// text given to the exception.
    /// </summary>
    public static AudioKeys.MusicKey GetMusicKeyByScene(Scene scene) {
        switch (scene) {
            case Scene.Unknown:
            case Scene.Start:
            case Scene.MilitaryBase:
            case Scene.DebugStart:
            case Scene.Registration:
                return AudioKeys.MusicKey.InGame;
            case Scene.NewYork:
            case Scene.London:
            case Scene.Paris:
            case Scene.Mexico:
            case Scene.Tokyo:
            case Scene.MultiwaveDesert:
                return AudioKeys.MusicKey.Battle;
            case Scene.MultiwaveHelicarrier:
                return AudioKeys.MusicKey.Ladder;
            case Scene.MultiwaveHelicarrierChristmas:
                return AudioKeys.MusicKey.LadderXmass;
            case Scene.CutsceneOpening:
            case Scene.Cutscene2:
            case Scene.CutsceneFinal:
            case Scene.CutsceneHypnosysPt1:
            case Scene.CutsceneHypnosysPt2:
            case Scene.CutsceneSpyResque:
            case Scene.CutsceneCommandoReturn:
            case Scene.CutsceneCheReveal:
            case Scene.Initialization:
                return AudioKeys.MusicKey.None;
            case Scene.MultiwaveJungle:
                return AudioKeys.MusicKey.Jungle;
            default:
                throw new System.ArgumentOutOfRangeException("scene = "+scene);
        }
    }

    /// <summary>
    /// Chooses the sound for firing an attack. Most weapons map to one fixed key. AssaultRifleF2000
    /// and HookShotgun choose by IsPrimaryAttack, Icicle and PatriotMinigun choose by shotsCount,
    /// and TacticRifleUnderbarrelGrenadeLauncher uses both. shotsCount is ignored for every other
    /// weapon. Any weapon not listed, such as PrimaryStoneAttack, returns None, and EnemyMeltee
    /// returns None through its own case.
    /// </summary>
    public static AudioKeys.BattleSfx GetWeaponAttackSFXByWeapon(WeaponAttackInfo weaponAttackInfo, int shotsCount) {
        switch (weaponAttackInfo.WeaponName) {
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Unarmed1Hand: return AudioKeys.BattleSfx.FacePunch; // 1000
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryCombatKnife: return AudioKeys.BattleSfx.Knife; // 1001
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.EnemyMeltee: return BattleSfx.None;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryAssaultRifle: // 1002
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Micro: // 1007
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.TacticRifle: // 1009
                return AudioKeys.BattleSfx.AssaultRifle;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.AssaultRifleF2000: // 1037
                return weaponAttackInfo.IsPrimaryAttack ? AudioKeys.BattleSfx.AssaultRifleF2000 : AudioKeys.BattleSfx.AssaultRifleF2000UnderbarrelGrenade;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.TacticRifleUnderbarrelGrenadeLauncher: // 1025
                // Primary fire is sized by burst: one shot or fewer gives AssaultRifleM14Short,
                // and two or more gives AssaultRifleM14Long. Secondary fire reuses the F2000
                // underbarrel grenade sound.
                return (weaponAttackInfo.IsPrimaryAttack ? GetAssaultRifleM14SFX(shotsCount) : AudioKeys.BattleSfx.AssaultRifleF2000UnderbarrelGrenade);
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Icicle: // 1031
                // Example: a burst of 5 gives AssaultRifle4Short, and a burst of 6 gives
                // AssaultRifle4Long.
                return GetAssaultRifleSFX(shotsCount);
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryMinigun: // 1003
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.MachinegunDrone: // 1013
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Defender: // 1014
                return AudioKeys.BattleSfx.Minigun;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PatriotMinigun: // 1033
                // Example: 8 shots give Minigun4Short, and 9 give Minigun4Long.
                return GetMinigunSFX(shotsCount);
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.RocketLauncherNapalm: // 1004
                return AudioKeys.BattleSfx.RocketLauncher;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Killer: // 1032
                return AudioKeys.BattleSfx.RocketLauncher2;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.AwpSniperRifle: // 1005
                return AudioKeys.BattleSfx.SniperRifle;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.AntiTank: // 1016
                return AudioKeys.BattleSfx.Barret;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.ActionExpert: // 1028
                return AudioKeys.BattleSfx.SniperRifle3;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryMarkovShotgun: // 1006
                return AudioKeys.BattleSfx.ShotgunMark1;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.SecondaryMarkovShotgun: // 1010
                return AudioKeys.BattleSfx.ShotgunMark2;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.TacticShotgun: // 1011
                return AudioKeys.BattleSfx.ShotgunMark3;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.ShotgunMarkPatriotSG: // 1030
                return AudioKeys.BattleSfx.ShotgunMark4;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryColtForcesRifle: // 1008
                return AudioKeys.BattleSfx.ArmyGun;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryShockingLauncher: // 1019
                return AudioKeys.BattleSfx.ShockingLauncher;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryNapalmLauncher: // 1020
                return AudioKeys.BattleSfx.NapalmLauncher;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryShockingCharger: // 1022
                return AudioKeys.BattleSfx.Shocker;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryLaser: // 1024
                return AudioKeys.BattleSfx.LaserRifle;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.M91Magnum: // 1026
                return AudioKeys.BattleSfx.Magnum;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.MagnumDeadHitter: // 1029
                return AudioKeys.BattleSfx.Magnum2;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PortableCommunicationsGun: // 1027
                return AudioKeys.BattleSfx.SignalGun;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.MologovCocktail: // 1012
                return AudioKeys.BattleSfx.MolotovCocktail;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.StormBringer: // 1015
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryDeafeningGrenade: // 1017
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Thunderclap: // 1023
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.HelpingHand: // 1035
                return AudioKeys.BattleSfx.DeafenBlindnessGrenade;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.VacuumGrenade: // 1036
                // Uses the same launch sound as the grenades above; only its hit sound in
                // GetTargetHitSFXByWeapon differs.
                return AudioKeys.BattleSfx.DeafenBlindnessGrenade;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.GatlingLaser: // 1042
                return AudioKeys.BattleSfx.GatlingLaser;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.DoubleTrouble: // 1040
                return AudioKeys.BattleSfx.DoubleTrouble;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.HookShotgun: // 1041
                // The primary attack plays the shotgun blast; any other attack plays the hook
                // sound.
                return weaponAttackInfo.IsPrimaryAttack ? AudioKeys.BattleSfx.HookShotgunShot : AudioKeys.BattleSfx.HookShotgunHook;
            default:
                return AudioKeys.BattleSfx.None;
        }
    }

    /// <summary>
    /// Returns true for a fixed set of 15 weapons and decides by weapon name alone. IsPrimaryAttack
    /// is not read, so AssaultRifleF2000 and TacticRifleUnderbarrelGrenadeLauncher answer true for
    /// both attack modes. The set includes every weapon whose attack sound depends on shotsCount,
    /// plus EnemyMeltee, which GetWeaponAttackSFXByWeapon maps to None. Every weapon not listed
    /// returns false.
    /// </summary>
    public static bool HasWeaponSingleAttackSfx(WeaponAttackInfo weaponAttackInfo) {
        switch (weaponAttackInfo.WeaponName) {
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Unarmed1Hand: // 1000
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryCombatKnife: // 1001
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryAssaultRifle: // 1002
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryMinigun: // 1003
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Micro: // 1007
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.TacticRifle: // 1009
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.MachinegunDrone: // 1013
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Defender: // 1014
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryShockingCharger: // 1022
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.TacticRifleUnderbarrelGrenadeLauncher: // 1025
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Icicle: // 1031
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PatriotMinigun: // 1033
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.EnemyMeltee: // 1018
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.AssaultRifleF2000: // 1037
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.GatlingLaser: // 1042
                return true;
            default:
                return false; 
        }
    }

    /// <summary>
    /// Chooses the impact sound heard at the target, kept separate from the attack sound. Only the
    /// listed weapons have one; every other weapon returns None. The grenades split here even
    /// though GetWeaponAttackSFXByWeapon gives them one shared launch sound:
    /// PrimaryDeafeningGrenade gets DeafenGrenadeHit, StormBringer, Thunderclap and HelpingHand get
    /// BlindnessGrenadeHit, and VacuumGrenade gets its own key.
    /// </summary>
    public static AudioKeys.BattleSfx GetTargetHitSFXByWeapon(WeaponAttackInfo weaponAttackInfo) {
        switch (weaponAttackInfo.WeaponName) {
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.AssaultRifleF2000: // 1037
                // Primary fire has no hit sound; any other attack plays the grenade explosion.
                return (weaponAttackInfo.IsPrimaryAttack ? AudioKeys.BattleSfx.None : AudioKeys.BattleSfx.AssaultRifleF2000GrenadeHit);
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.TacticRifleUnderbarrelGrenadeLauncher: // 1025
                // Secondary fire reuses the Molotov cocktail impact rather than the F2000 grenade
                // explosion used just above.
                return (weaponAttackInfo.IsPrimaryAttack ? AudioKeys.BattleSfx.None : AudioKeys.BattleSfx.MolotovCocktailHit); // means AssaultRifleM14 weapon
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryNapalmLauncher: // 1020
                return AudioKeys.BattleSfx.NapalmLauncherHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.RocketLauncherNapalm: // 1004
                return AudioKeys.BattleSfx.RocketLauncherHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Killer: // 1032
                return AudioKeys.BattleSfx.RocketLauncher2Hit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryShockingLauncher: // 1019
                return AudioKeys.BattleSfx.ShockingLauncherHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.MologovCocktail: // 1012
                return AudioKeys.BattleSfx.MolotovCocktailHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.StormBringer:       // 1015
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.Thunderclap:        // 1023
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.HelpingHand:        // 1035
                return AudioKeys.BattleSfx.BlindnessGrenadeHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryDeafeningGrenade:     // 1017
                return AudioKeys.BattleSfx.DeafenGrenadeHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PortableCommunicationsGun: // 1027
                return AudioKeys.BattleSfx.SignalGunHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.PrimaryStoneAttack: // 1021
                return AudioKeys.BattleSfx.StoneHit;
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.VacuumGrenade: // 1036
                return AudioKeys.BattleSfx.VacuumGrenadeHit;
            default:
                return AudioKeys.BattleSfx.None;
        }
    }

    /// <summary>
    /// Returns the focus voice line for a player soldier class. The mapping does not follow the
    /// names one to one: Sergeant plays FocusRocketeer and Ninja plays FocusCheGuevara. The eight
    /// enemy and AI classes return None rather than throwing, so callers can test the key against
    /// None. Any other SoldierClass value throws ArgumentOutOfRangeException.
    /// </summary>
    public static AudioKeys.UISfx GetSoldierVoiceKey(Dranera.PocketTroopers.Common.SoldierClass soldierClass) {
        switch (soldierClass) {
            case Dranera.PocketTroopers.Common.SoldierClass.Sergeant:
                return AudioKeys.UISfx.FocusRocketeer;
            case Dranera.PocketTroopers.Common.SoldierClass.Commando:
                return AudioKeys.UISfx.FocusCommando;
            case Dranera.PocketTroopers.Common.SoldierClass.Sniper:
                return AudioKeys.UISfx.FocusSniper;
            case Dranera.PocketTroopers.Common.SoldierClass.Spy:
                return AudioKeys.UISfx.FocusSpy;
            case Dranera.PocketTroopers.Common.SoldierClass.Trooper:
                return AudioKeys.UISfx.FocusTrooper;
            case Dranera.PocketTroopers.Common.SoldierClass.Scout:
                return AudioKeys.UISfx.FocusScout;
            case Dranera.PocketTroopers.Common.SoldierClass.Ninja:
                return AudioKeys.UISfx.FocusCheGuevara;
            case Dranera.PocketTroopers.Common.SoldierClass.Enemy:
            case Dranera.PocketTroopers.Common.SoldierClass.CheGuevaraAI:
            case Dranera.PocketTroopers.Common.SoldierClass.EnemyMarySue:
            case Dranera.PocketTroopers.Common.SoldierClass.EnemySergeant:
            case Dranera.PocketTroopers.Common.SoldierClass.EnemyMike:
            case Dranera.PocketTroopers.Common.SoldierClass.EnemyMary:
            case Dranera.PocketTroopers.Common.SoldierClass.EnemyCat:
            case Dranera.PocketTroopers.Common.SoldierClass.EnemyHamster:
                return AudioKeys.UISfx.None;
            default:
                throw new System.ArgumentOutOfRangeException("soldierClass");
        }
    }

    /// <summary>
    /// Only Cash, Gold and SkillPoints have a collect sound. Any other PlayerResourceType throws
    /// rather than returning None.
    /// </summary>
    public static AudioKeys.UISfx GetCollectResourceSFXKey(PlayerResourceType type) {
        switch (type) {
            case PlayerResourceType.Cash:
                return AudioKeys.UISfx.CollectCash;
            case PlayerResourceType.Gold:
                return AudioKeys.UISfx.CollectGold;
            case PlayerResourceType.SkillPoints:
                return AudioKeys.UISfx.CollectSkillPoints;
            default:
                throw new System.ArgumentOutOfRangeException("type");
        }
    }

    /// <summary>
    /// Extra effect played on a hit, keyed by weapon name only. Because it ignores whether the
    /// attack was primary, the F2000 ricochet applies to both of that weapon's attack modes. Every
    /// other weapon returns None.
    /// </summary>
    public static AudioKeys.BattleSfx GetWeaponHitEffectSFX(Dranera.PocketTroopers.Common.Simulation.WeaponName weapon) {
        switch (weapon) {
            case Dranera.PocketTroopers.Common.Simulation.WeaponName.AssaultRifleF2000:
                return AudioKeys.BattleSfx.AssaultRifleF2000Ricochet;
            default:
                return AudioKeys.BattleSfx.None;
        }
    }

    /// <summary>
    /// Bursts of fewer than six shots, including zero or negative counts, use the short variant;
    /// six or more use the long one.
    /// </summary>
    private static AudioKeys.BattleSfx GetAssaultRifleSFX(int shotsCount) {
        if (shotsCount < 6)
            return AudioKeys.BattleSfx.AssaultRifle4Short;
        return AudioKeys.BattleSfx.AssaultRifle4Long;
    }

    /// <summary>
    /// The threshold is lower than in the other two helpers: any count above one is long, so only
    /// one shot, zero or a negative count is short.
    /// </summary>
    private static AudioKeys.BattleSfx GetAssaultRifleM14SFX(int shotsCount) {
        if (shotsCount > 1)
            return AudioKeys.BattleSfx.AssaultRifleM14Long;
        return AudioKeys.BattleSfx.AssaultRifleM14Short;
    }

    /// <summary>
    /// Counts from 8 down, including zero and negatives, give the short variant; 9 and up give the
    /// long one.
    /// </summary>
    private static AudioKeys.BattleSfx GetMinigunSFX(int shotsCount) {
        if (shotsCount < 9)
            return AudioKeys.BattleSfx.Minigun4Short;
        return AudioKeys.BattleSfx.Minigun4Long;
    }
}
