/// <summary>
/// Base for the data passed to a state's Enter; it holds nothing itself.
/// </summary>
public class GameStateParam
{
    public GameStateParam()
    {}

}
