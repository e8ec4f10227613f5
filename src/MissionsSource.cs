using System.Collections.Generic;

/// <summary>
/// The missions of one kind as the server sent them, with the version the server gave them; the
/// summary storages keep it on the device between sessions.
/// </summary>
/// <typeparam name="TMission">The mission DTO type.</typeparam>
public sealed class MissionsSource<TMission>
{
    public MissionsSource()
    {
    }

    public MissionsSource(long version, List<TMission> missions)
    {
        Version = version;
        Missions = missions;
    }

    public long Version { get; set; }

    public List<TMission> Missions { get; set; }
}
