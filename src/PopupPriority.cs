/// <summary>
/// Popup priority levels; MEDIUM is the only one.
/// </summary>
public enum PopupPriority
{
    MEDIUM
}
