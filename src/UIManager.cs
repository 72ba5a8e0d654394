using System.Collections.Generic;

public class UIManager
{
    public static GameScreenType currentScreenType;

    /// <summary>
    /// Popups waiting for the UI to show them.
    /// </summary>
    public static Queue<Popup> popups = new Queue<Popup>();

    public static void AddPopup(Popup popup)
    {
        popups.Enqueue(popup);
    }
}
