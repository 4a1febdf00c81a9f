/// <summary>
/// Language ids held in StringResCtrl.currentLanguage and saved with the user settings.
/// </summary>
public static class StringLanguage
{
    public const int lang_English = 1;
    public const int lang_CnZh = 2;
}
