/// <summary>
/// Ids of the camera AIs registered on the game camera.
/// </summary>
public enum CameraID
{
    Camera_Normal = 1,
}
