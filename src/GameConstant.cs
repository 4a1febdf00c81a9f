/// <summary>
/// Opening and closing markup tags placed around names in displayed text.
/// </summary>
public class GameConstant
{
    public static string nameBBCode = "[ed8732]"; //人名的字符串
    public static string endBBCode = "[-]";
}
