// Stand-in for the Unity engine, which is not rebuilt here: only what the game's files call.
// Resources are the files under the program's Resources/ folder, named without their extension.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset
    {
        public string text;
    }

    public class Sprite
    {
        public string name;
    }

    public static class Resources
    {
        private static string FullPath(string path)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", path);
        }

        public static T Load<T>(string path) where T : TextAsset, new()
        {
            string folder = Path.GetDirectoryName(FullPath(path));
            if (!Directory.Exists(folder))
                return null;
            string file = Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null)
                return null;
            return new T { text = File.ReadAllText(file) };
        }

        public static T[] LoadAll<T>(string path) where T : Sprite, new()
        {
            string folder = FullPath(path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder, "*.png").OrderBy(file => file)
                .Select(file => new T { name = Path.GetFileNameWithoutExtension(file) }).ToArray();
        }
    }
}
