public class LevelRecord
{
    /// <summary>
    /// 1-based bike ID; 0 means no preferred bike.
    /// </summary>
    public int PreferredBikeID;
}
