using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace TileEngine
{
    /// <summary>
    /// The level grid: each cell holds a tile of the tile sheet (0 for none) and a code string.
    /// Cells outside the loaded map count as solid and hold no code.
    /// </summary>
    public static class TileMap
    {
        #region Declarations
        public const int MapHeight = 60;

        private static Texture2D tileSheet;
        private static int[,] tiles;
        private static string[,] codes;
        private static int mapWidth;
        #endregion

        #region Initialization
        /// <summary>
        /// Sizes the grid for the widest map that will be loaded.
        /// </summary>
        public static void Initialize(Texture2D tileTexture, int maxWidth)
        {
            tileSheet = tileTexture;
            tiles = new int[maxWidth, MapHeight];
            codes = new string[maxWidth, MapHeight];
            mapWidth = maxWidth;
        }
        #endregion

        #region Loading
        /// <summary>
        /// A map file is text, one line per run of cells: "x y count tile [code]" gives cells x to
        /// x + count - 1 of row y the tile (a column of the tile sheet, 0 for none) and the code.
        /// A cell with a tile and no code is solid. Blank lines and lines starting with # are
        /// skipped.
        /// </summary>
        public static void LoadMap(FileStream fileStream, int width)
        {
            Array.Clear(tiles, 0, tiles.Length);
            Array.Clear(codes, 0, codes.Length);
            mapWidth = width;

            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    line = line.Trim();
                    if (line.Length == 0 || line.StartsWith("#"))
                        continue;

                    string[] parts = line.Split(' ');
                    int x = int.Parse(parts[0]);
                    int y = int.Parse(parts[1]);
                    int count = int.Parse(parts[2]);
                    int tile = int.Parse(parts[3]);
                    string code = parts.Length > 4 ? parts[4] : null;

                    for (int i = x; i < x + count; i++)
                    {
                        tiles[i, y] = tile;
                        codes[i, y] = code;
                    }
                }
            }
        }
        #endregion

        #region Cell and Pixel Conversion
        public static int GetCellByPixelX(int pixelX)
        {
            return (int)Math.Floor((float)pixelX / Tile.Width);
        }

        public static int GetCellByPixelY(int pixelY)
        {
            return (int)Math.Floor((float)pixelY / Tile.Height);
        }

        public static Vector2 GetCellByPixel(Vector2 pixelLocation)
        {
            return new Vector2(GetCellByPixelX((int)pixelLocation.X), GetCellByPixelY((int)pixelLocation.Y));
        }

        public static int GetPixelByCellX(int cellX)
        {
            return cellX * Tile.Width;
        }
        #endregion

        #region Cell Queries
        private static bool cellIsInMap(int cellX, int cellY)
        {
            return cellX >= 0 && cellX < mapWidth && cellY >= 0 && cellY < MapHeight;
        }

        public static bool CellIsPassable(Vector2 cell)
        {
            int x = (int)cell.X;
            int y = (int)cell.Y;

            if (!cellIsInMap(x, y))
                return false;

            return tiles[x, y] == 0 || codes[x, y] != null;
        }

        public static bool CellIsPassableByPixel(Vector2 pixelLocation)
        {
            return CellIsPassable(GetCellByPixel(pixelLocation));
        }

        public static string CellCodeValue(int cellX, int cellY)
        {
            if (!cellIsInMap(cellX, cellY) || codes[cellX, cellY] == null)
                return "";

            return codes[cellX, cellY];
        }

        public static string CellCodeValue(Vector2 cell)
        {
            return CellCodeValue((int)cell.X, (int)cell.Y);
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the cells in view, one 48x48 tile of the sheet each.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch)
        {
            int startX = Math.Max(GetCellByPixelX((int)Camera.Position.X), 0);
            int endX = Math.Min(GetCellByPixelX((int)Camera.Position.X + Camera.ViewPortWidth), mapWidth - 1);
            int startY = Math.Max(GetCellByPixelY((int)Camera.Position.Y), 0);
            int endY = Math.Min(GetCellByPixelY((int)Camera.Position.Y + Camera.ViewPortHeight), MapHeight - 1);

            for (int x = startX; x <= endX; x++)
            {
                for (int y = startY; y <= endY; y++)
                {
                    if (tiles[x, y] != 0)
                    {
                        spriteBatch.Draw(tileSheet,
                            Camera.WorldToScreen(new Vector2(x * Tile.Width, y * Tile.Height)),
                            new Rectangle(tiles[x, y] * Tile.Width, 0, Tile.Width, Tile.Height),
                            Color.White);
                    }
                }
            }
        }
        #endregion
    }
}
