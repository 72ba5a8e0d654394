/// <summary>
/// Screen kinds; the current one is held in UIManager.currentScreenType.
/// </summary>
public enum GameScreenType
{
    Other,
    Garage
}
