/// <summary>
/// Integer ids naming each game state for switching and queuing; there is no id 8 or 9, and
/// switching is 10.
/// </summary>
public class GameStateID
{
	public const int ST_BOOT = 1;
	public const int ST_LOADING = 2;
	public const int ST_LOGIN = 3;
	public const int ST_DOWNLOAD = 4;
	public const int ST_BUILDING = 5;
	public const int ST_BATTLE = 6;
    public const int ST_VIEWCITYBLOCK = 7;
    public const int ST_SWITCHING = 10;
}
