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
            MapFile.Load(30, "# ground", "2 10 3 1", "", "5 9 2 2 LETHAL", "7 4 1 0 COIN");

            Assert.False(TileMap.CellIsPassable(new Vector2(4, 10)));
            Assert.True(TileMap.CellIsPassable(new Vector2(5, 10)));
            Assert.Equal("LETHAL", TileMap.CellCodeValue(6, 9));
            Assert.True(TileMap.CellIsPassable(new Vector2(6, 9)));
            Assert.Equal("COIN", TileMap.CellCodeValue(new Vector2(7, 4)));
            Assert.Equal("", TileMap.CellCodeValue(2, 10));
            Assert.Equal("", TileMap.CellCodeValue(-1, 4));
            Assert.Equal("", TileMap.CellCodeValue(30, 4));
        }

        [Fact]
        public void PixelsTurnIntoCellsOf48AndOutsideTheMapIsSolid()
        {
            MapFile.Load(30, "2 10 3 1");

            Assert.Equal(new Vector2(2, 10), TileMap.GetCellByPixel(new Vector2(143, 480)));
            Assert.Equal(-1, TileMap.GetCellByPixelX(-1));
            Assert.Equal(0, TileMap.GetCellByPixelY(47));
            Assert.Equal(96, TileMap.GetPixelByCellX(2));
            Assert.False(TileMap.CellIsPassableByPixel(new Vector2(100, 500)));
            Assert.True(TileMap.CellIsPassableByPixel(new Vector2(100, 470)));
            Assert.False(TileMap.CellIsPassableByPixel(new Vector2(-5, 100)));
            Assert.False(TileMap.CellIsPassableByPixel(new Vector2(30 * 48, 100)));
            Assert.False(TileMap.CellIsPassable(new Vector2(3, 60)));
        }

        [Fact]
        public void TheCameraStaysInsideTheWorld()
        {
            Camera.WorldRectangle = new Rectangle(0, 0, 23040, 2880);
            Camera.ViewPortWidth = 1280;
            Camera.ViewPortHeight = 720;

            Camera.Position = new Vector2(-300, -10);
            Assert.Equal(Vector2.Zero, Camera.Position);

            Camera.Move(new Vector2(30000, 5000));
            Assert.Equal(new Vector2(23040 - 1280, 2880 - 720), Camera.Position);

            Camera.Position = new Vector2(1000, 1000);
            Assert.True(Camera.ObjectIsVisible(new Rectangle(2270, 1700, 20, 20)));
            Assert.False(Camera.ObjectIsVisible(new Rectangle(2290, 1000, 20, 20)));
            Assert.Equal(new Vector2(50, -20), Camera.WorldToScreen(new Vector2(1050, 980)));
            Assert.Equal(-20, Camera.WorldYToScreen(new Vector2(1050, 980)));
        }

        [Fact]
        public void LoadingALevelPutsTheTankAndCameraAtStart()
        {
            Camera.WorldRectangle = new Rectangle(0, 0, 23040, 2880);
            Camera.ViewPortWidth = 1280;
            Camera.ViewPortHeight = 720;
            Player player = new Player(fixture.Game.Content);
            TileMap.Initialize(fixture.Game.Content.Load<Texture2D>("Textures\\tileset1e"), 900);
            LevelManager.Initialize(fixture.Game.Content, player);

            LevelManager.LoadLevel(1, false, 480);

            Vector2 start = TileMap.GetCellByPixel(player.WorldLocation);
            Assert.Equal("START", TileMap.CellCodeValue(start));
            Assert.Equal(System.Math.Max(0, player.WorldLocation.X - 192), Camera.Position.X);
            Assert.Equal(player.WorldLocation.Y, Camera.Position.Y);
            Assert.False(TileMap.CellIsPassable(new Vector2(start.X, start.Y + 2)));
            Assert.Equal(1, LevelManager.CurrentLevel);
        }
    }
}
