/// <summary>
/// Carries one callback delegate that is given a scene name.
/// </summary>
public class LevelListener
{
    public LevelListener.OnLevelLoaded callback;

    public delegate void OnLevelLoaded(string nameScene);
}
