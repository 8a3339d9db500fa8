/// <summary>
/// Holds achievement identifier strings as constants, so callers refer to each achievement by field
/// name instead of repeating its id string.
/// </summary>
public static class GPGSIds
{
    public const string achievement_share_seller = "ACHIEVEMENT_ID_SHARE_SELLER";
    public const string achievement_vegas = "ACHIEVEMENT_ID_VEGAS";
    public const string achievement_bingo_hall = "ACHIEVEMENT_ID_BINGO_HALL";
    public const string achievement_river_boat = "ACHIEVEMENT_ID_RIVER_BOAT";
    public const string achievement_garage = "ACHIEVEMENT_ID_GARAGE";
}
