/*
 * Checks the static TileMap and Camera directly, with fixed numbers. TileMap is tested on how map
 * lines set cells' passability and codes; Camera on how it clamps to the world and converts
 * coordinates. Because both are static and other tests use them, the class runs in the "Game"
 * collection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TileEngine;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class TileEngineTests
    {
        readonly GameFixture fixture;

        public TileEngineTests(GameFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AMapLineGivesARunOfCellsItsTileAndCode()
        {
            // The width is 30, so columns 0 to 29 exist. The # line and the blank line sit among
            // the data lines, and the asserts show "2 10 3 1" blocks row 10 up to column 4 but not
            // column 5.
            MapFile.Load(30, "# ground", "2 10 3 1", "", "5 9 2 2 LETHAL", "7 4 1 0 COIN");

            Assert.False(TileMap.CellIsPassable(new Vector2(4, 10)));
            Assert.True(TileMap.CellIsPassable(new Vector2(5, 10)));
            Assert.Equal("LETHAL", TileMap.CellCodeValue(6, 9));
            Assert.True(TileMap.CellIsPassable(new Vector2(6, 9)));
            Assert.Equal("COIN", TileMap.CellCodeValue(new Vector2(7, 4)));
            Assert.Equal("", TileMap.CellCodeValue(2, 10));
            // Columns -1 and 30 lie outside the 30-wide map and read as an empty code rather than
            // throwing.
            Assert.Equal("", TileMap.CellCodeValue(-1, 4));
            Assert.Equal("", TileMap.CellCodeValue(30, 4));
        }

        [Fact]
        public void TheCameraStaysInsideTheWorld()
        {
            // With a 23040 by 2880 world and a 1280 by 720 view, the position is clamped between
            // (0, 0) and (21760, 2160).
            Camera.WorldRectangle = new Rectangle(0, 0, 23040, 2880);
            Camera.ViewPortWidth = 1280;
            Camera.ViewPortHeight = 720;

            Camera.Position = new Vector2(-300, -10);
            Assert.Equal(Vector2.Zero, Camera.Position);

            Camera.Move(new Vector2(30000, 5000));
            Assert.Equal(new Vector2(23040 - 1280, 2880 - 720), Camera.Position);

            Camera.Position = new Vector2(1000, 1000);
            // At (1000, 1000) the view spans x 1000 to 2280 and y 1000 to 1720. A box at x 2270
            // overlaps it, but one starting at x 2290 is past the right edge.
            Assert.True(Camera.ObjectIsVisible(new Rectangle(2270, 1700, 20, 20)));
            Assert.False(Camera.ObjectIsVisible(new Rectangle(2290, 1000, 20, 20)));
            // The position is subtracted: (1050, 980) minus (1000, 1000) gives (50, -20). A point
            // above the view comes out negative rather than clamped.
            Assert.Equal(new Vector2(50, -20), Camera.WorldToScreen(new Vector2(1050, 980)));
            Assert.Equal(-20, Camera.WorldYToScreen(new Vector2(1050, 980)));
        }
    }
}
