namespace TileEngine
{
    /// <summary>
    /// Size of one map cell in pixels; every class turns cells into pixels with these.
    /// </summary>
    public static class Tile
    {
        public const int Width = 48;
        public const int Height = 48;
    }
}
