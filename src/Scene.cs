/// <summary>
/// Names of the game's scenes; each member's name is the scene name that the scene manager loads.
/// Unknown stands for an active scene whose name is not listed here.
/// </summary>
public enum Scene
{
    Unknown,
    Initialization,
    Start,
    DebugStart,
    Registration,
    Empty,
    MilitaryBase,
    CutsceneOpening,
    Cutscene2,
    CutsceneCommandoReturn,
    CutsceneSpyResque,
    CutsceneCheReveal,
    CutsceneHypnosysPt1,
    CutsceneHypnosysPt2,
    CutsceneFinal,
    NewYork,
    Paris,
    London,
    Mexico,
    Tokyo,
    MultiwaveDesert,
    MultiwaveHelicarrier,
    MultiwaveJungle,
    MultiwaveHelicarrierChristmas
}
