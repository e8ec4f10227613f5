/// <summary>
/// A place of the military base that the camera can move to: the four rooms, the headquarters
/// overview, the recruitment field, the workbench and the map.
/// </summary>
public enum MilitaryBaseCameraAnchorId
{
    HeadquartersOverview,
    CommandCenter,
    Gym,
    Hospital,
    Warehouse,
    RecruitmentField,
    Workbench,
    Map
}
