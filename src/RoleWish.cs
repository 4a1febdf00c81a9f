/// <summary>
/// Wish category ids run from 1 to 9, with min and max as the bounds. RoleWish holds one wish's
/// config, progress counter, day count, and done and expired flags.
/// </summary>
public class RoleWishCategory
{
	public static int min = 1;

	public static int money = 1;
	public static int reputation = 2;
	public static int social = 3;
	public static int love = 4;
	public static int skill = 5;
	public static int shopping = 6;
	public static int win = 7;
	public static int upgrade = 8;
	public static int fight = 9;

	public static int max = 9;
};

public class RoleWish
{
	public RoleWish ()
	{
	}

    public RoleWishConfig cfg;
    public int progress;
    public int dayPasses;
    public bool bDone;
    public bool bExpired;
}
