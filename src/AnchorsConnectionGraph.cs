/// <summary>
/// Represents an orienoriented graph where <see cref="CameraAnchor" /> instances connected by <see cref="AnchorsConnectionEdge" />.
/// </summary>
public sealed class AnchorsConnectionGraph : OrientedGraph<AnchorsConnectionEdge, CameraAnchor>
{
}
