/// <summary>
/// Level data whose selected level record starts empty.
/// </summary>
public class LevelData
{
    public LevelRecord SelectedRecord = new LevelRecord();
}
