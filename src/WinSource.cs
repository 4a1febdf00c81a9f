/// <summary>
/// Star counts a replayed finish gives: a full win or a loss.
/// </summary>
public static class WinSource
{
    public const int clever = 3;
    public const int dumb = 0;
}
