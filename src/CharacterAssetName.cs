/// <summary>
/// Prefab names of the 2D characters under Prefab/Character2D/.
/// </summary>
public static class CharacterAssetName
{
    // The Live2D figure (CharAnim2D); AvatarMgr loads the same prefab by its literal path.
    public const string live2DChar = "live2DChar";
    // The paper-doll battle customer carrying roleImageNew and Char2D.
    public const string randomRole2D = "randomRole2D";
}
