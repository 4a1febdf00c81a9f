/// <summary>
/// Four personality codes, 0 through 3, kept as plain int constants.
/// </summary>
public class PeoplePersonality
{
    public const int Personality_common = 0;
    public const int Personality_cheerful = 1;//开心的
    public const int Personality_sad = 2;//伤心的
    public const int Personality_angry = 3;//愤怒的
}
