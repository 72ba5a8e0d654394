/// <summary>
/// Popup kinds; PopupBikeUnlocked is the only one.
/// </summary>
public enum PopupType
{
    PopupBikeUnlocked
}
