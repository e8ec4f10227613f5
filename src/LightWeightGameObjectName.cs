/// <summary>
/// Names lightweight game objects, grouped under headings such as training space, radar, arsenal,
/// strongbox, hospital, living space, VIP and workbench. Every member has an explicit number, so a
/// member's value does not depend on where it sits, and the groups are split and interleaved. A new
/// member must take a number no other member uses. Within 1 to 70, only 43 and 44 are unused.
/// </summary>
public enum LightWeightGameObjectName
{
    None = 0,

    //------------Training Space-------------
    TrainingSpaceBarbell = 1,
    TrainingSpaceRacetrack = 2,
    TrainingSpacePowerStation = 3,
    TrainingSpacePunchball = 4,

    //------------Airstrike Radar-------------
    AirstrikeRadarLevel1 = 5,
    AirstrikeRadarLevel2 = 6,
    AirstrikeRadarLevel3 = 7,
    AirstrikeRadarLevel4 = 8,
    AirstrikeRadarLevel5 = 9,

    //-------------Arsenal store-------------
    ArsenalLevel0 = 10,
    ArsenalLevel1 = 11,
    ArsenalLevel2 = 12,
    ArsenalLevel3 = 13,
    ArsenalLevel4 = 14,
    ArsenalLevel5 = 15,
    ArsenalLevel6 = 16,
    ArsenalLevel7 = 17,
    ArsenalLevel8 = 18,
    ArsenalLevel9 = 19,
    ArsenalLevel10 = 20,
    ArsenalLevelExtraSlots = 21,


    //-------------Strongbox-------------
    StrongBoxLevel1 = 22,
    StrongBoxLevel2 = 23,
    StrongBoxLevel3 = 24,
    StrongBoxLevel4 = 25,
    StrongBoxLevel5 = 26,

    //------------Hospital furniture-------------
    HospitalAidKit = 27,
    HospitalWheelchair = 28,
    HospitalSkeleton = 29,
    HospitalDentistChair01 = 30,
    HospitalAquarium02 = 31,
    HospitalReanimationUnit1 = 32,
    HospitalReanimationUnit2 = 33,
    HospitalReanimationUnit3 = 34,
    /// <summary>
    /// Hospital values are not consecutive. After 34 they continue at 45, 47, 49, 51 to 53, 62 and
    /// 66 to 68, interleaved with living space values.
    /// </summary>
    HospitalQuartz = 45,
    HospitalCat = 47,
    HospitalJengaTable = 49,
    HospitalDefaultFurniture = 51,
    HospitalJengaCabinet = 52,
    HospitalJengaChair = 53,
    HospitalDentistChair02 = 62,
    HospitalTableJunk = 66,
    HospitalLab = 67,
    HospitalAquarium01 = 68,

    //-------------Living space furniture-------------
    LivingSpaceDocuments = 35,
    LivingSpaceSofa = 36,
    LivingSpaceTv01 = 37,
    LivingSpaceCooker01 = 38,
    LivingSpaceDdr = 39,
    LivingSpacePopCorn = 46,
    LivingSpaceHamster = 50,
    LivngSpaceMajunji = 48,
    LivingSpaceCooker02 = 60,
    LivingSpaceTv02 = 61,
    LivingSpaceFridge01 = 63,
    LivingSpaceFridge02 = 64,
    LivingSpaceCoffeeMachine = 65,

    //----------------VIP-----------------
    VipTrainer = 40,
    VipRecruitFieldFlag = 42,

    //----------------Mats-----------------
    TrainingSpaceMats = 41,
    
    //----------------Strongbox-------------
    StrongBoxLevel6 = 54,
    StrongBoxLevel7 = 55,
    StrongBoxLevel8 = 56,
    StrongBoxLevel9 = 57,
    StrongBoxLevel10 = 58,

    //------------Airstrike Radar-------------
    AirstrikeRadarLevel6 = 59,

    //---------------Command center-----------
    CommandCenterDesk01 = 69,

    //---------------Workbench---------------
    Workbench = 70,
}
