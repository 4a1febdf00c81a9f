/// <summary>
/// Animation of a dialogue portrait (scenario line animationType), played as a
/// CharAnim2D feedback animation; a negative value plays none.
/// </summary>
public enum AvatarAnimationType
{
    GREETING = 0,
}
