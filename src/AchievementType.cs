/// <summary>
/// Achievement kinds: the bike table names them, and saved files store their number as codename.
/// </summary>
public enum AchievementType
{
    BIKE_UNLOCKED,
    BIKE_UNLOCKED_SPECIFIC
}
