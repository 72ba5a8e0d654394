/// <summary>
/// A popup description, queued through UIManager.AddPopup for the UI.
/// </summary>
public class Popup
{
    public string Prefab;
    public PopupType Type;
    public GameScreenType ScreenType;
    public PopupPriority priority;
}
