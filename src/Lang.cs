using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts of the language table Lang/English, one "key=text" a line.
/// </summary>
public class Lang
{
    private static Dictionary<string, string> _texts;

    /// <summary>
    /// A key that the table lacks gives the key itself.
    /// </summary>
    public static string Get(string key)
    {
        if(_texts == null)
        {
            _texts = new Dictionary<string, string>();
            foreach(string line in Resources.Load<TextAsset>("Lang/English").text.Split('\n'))
            {
                int split = line.IndexOf('=');
                if(split > 0)
                    _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
}
