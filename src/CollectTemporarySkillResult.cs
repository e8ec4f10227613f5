/// <summary>
/// Result of collecting a temporary skill; numbered from 1, so zero matches no member.
/// </summary>
public enum CollectTemporarySkillResult
{
    Ok = 1,
    NotEnoughSpaceInArsenal = 2,
    ArsenalIslocked = 3
}
