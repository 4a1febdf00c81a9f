/// <summary>
/// Wish config row: category, day count, three parameters, two reward-count pairs and dialog ids.
/// </summary>
public class RoleWishConfig
{
    public int id;
    public int category ;
    public int dayz;
    public int param1;
    public int param2;
    public int param3;
    public int reward1;
    public int rewardCount1;
    public int reward2;
    public int rewardCount2;
    public int startDlg;
    public int acceptDlg;
    public int finishDlg;

    public string name;

    public string desc;

}
