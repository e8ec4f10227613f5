namespace Dranera.PocketTroopers.Common
{
    /// <summary>
    /// A room of the military base. HQ and Headquarters are the CommandCenter, Training is the Gym,
    /// MedicalCenter and LVL1 are the Hospital, TrainingGround is the Warehouse.
    /// </summary>
    public enum RoomName
    {
        CommandCenter = 1,
        HQ = CommandCenter,
        Headquarters = CommandCenter,
        Gym = 2,
        Training = Gym,
        Hospital = 3,
        MedicalCenter = Hospital,
        LVL1 = Hospital,
        Warehouse = 4,
        TrainingGround = Warehouse
    }
}
