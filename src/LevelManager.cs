using UnityEngine;
using System.Linq;

public class LevelManager
{
    /// <summary>
    /// The sprite of that name in the sheet, or null.
    /// </summary>
    public static Sprite GetSprite(string sheet, string name)
    {
        return Resources.LoadAll<Sprite>(sheet).FirstOrDefault(sprite => sprite.name == name);
    }
}
