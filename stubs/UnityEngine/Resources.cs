// Stand-in for Unity's engine: sprites read from Assets/Resources/<path>.png beside the program, and the
// prefabs that the host registers under their resource paths.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        public Rect rect;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject))
                return prefabs.GetValueOrDefault(path) as T;
            var file = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".png");
            if (!File.Exists(file))
                return null;
            // the PNG header holds the width and height, big-endian, at bytes 16 and 20
            var header = new byte[24];
            using (var stream = File.OpenRead(file))
                stream.ReadExactly(header);
            int Read(int at) => header[at] << 24 | header[at + 1] << 16 | header[at + 2] << 8 | header[at + 3];
            return new Sprite { name = Path.GetFileName(path), rect = new Rect { width = Read(16), height = Read(20) } } as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = Load<T>(path);
            return found == null ? new T[0] : new[] { found };
        }
    }
}
