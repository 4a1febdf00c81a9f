/// <summary>
/// Where a dialogue line's bubble shows (scenario line dialogType).
/// </summary>
public enum AvatarDialogType
{
    UP = 0,
    DOWN = 1,
}
