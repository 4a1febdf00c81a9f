/// <summary>
/// Enumerations of the player data: gender (1 is female, as in Sandbox.Character.gender), staff
/// title, and relationship bands of 50 relation points each.
/// </summary>
public static class PBEnum
{
    public enum PGENDER
    {
        PGENDER_FEMALE = 1,
    }

    public enum PTITLE
    {
        PTITLE_STAFF = 0,
        PTITLE_CHEF = 1,
        PTITLE_MANAGER = 2,
    }

    public enum PRELATIONSHIP
    {
        PRELATIONSHIP_MONSTERLIKED = 0,
        PRELATIONSHIP_DISLIKED = 1,
        PRELATIONSHIP_COLD = 2,
        PRELATIONSHIP_NORMAL = 3,
        PRELATIONSHIP_FAVORITE = 4,
        PRELATIONSHIP_FRIENDLY = 5,
        PRELATIONSHIP_LIKED = 6,
        PRELATIONSHIP_INLOVE = 7,
    }
}
