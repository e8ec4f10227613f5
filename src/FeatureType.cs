/// <summary>
/// Game feature a message is logged for; the feature name is the tag of the message.
/// </summary>
public enum FeatureType
{
    Battle
}
