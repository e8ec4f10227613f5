/// <summary>
/// Represents an connection between two <see cref="CameraAnchor" /> instances.
/// </summary>
public sealed class AnchorsConnectionEdge : GraphWeightedEdge<CameraAnchor>
{
}
