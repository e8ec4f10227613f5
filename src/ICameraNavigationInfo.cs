/// <summary>
/// Provides access to camera navigation info.
/// </summary>
public interface ICameraNavigationInfo
{
    /// <summary>
    /// Gets the initial camera pivot.
    /// </summary>
    PivotInfo InitialPivot { get; }

    /// <summary>
    /// Gets or sets the camera FOV.
    /// </summary>
    float CameraFov { get; set; }
}
