namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// An improvement of a military base room. Arsenal and ArsenalLevel name one improvement, and so do
    /// Bank and StrongBox.
    /// </summary>
    public enum RoomImprovementName
    {
        Capacity = 1,
        TrainingSpace = 2,
        MedicalRoomImprovement1 = 3,
        StrongBox = 4,
        Bank = StrongBox,
        Arsenal = 5,
        ArsenalLevel = Arsenal,
        Radar = 6,
        HqPowersprayerSpecial = 7
    }
}
