/// <summary>
/// Holds the level data shared through a static field.
/// </summary>
public class LevelLineupManager
{
    public static LevelData data = new LevelData();
}
