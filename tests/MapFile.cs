using System.IO;
using TileEngine;

namespace Red_Ring_Of_Death.Tests
{
    static class MapFile
    {
        /// <summary>
        /// Loads the given map lines into the TileMap, sized for the given width.
        /// </summary>
        public static void Load(int width, params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            TileMap.Initialize(null, width);
            TileMap.LoadMap(File.OpenRead(path), width);
            File.Delete(path);
        }
    }
}
