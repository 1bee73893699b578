/*
 * Drives the game's levels through the shared fixture and runs frames until a state changes. It
 * covers passing the checkpoint, winning into the tally, dying and restarting, the camera
 * following, and the last level's ring fight leading to the story and the menu. Tests place the
 * tank next to map cells found by their codes, using cellOf to locate a code and pixelsOf to turn
 * the cell into a world position. Positions therefore follow the loaded map rather than fixed
 * numbers. Level state lives in LevelManager's statics, so tests set CurrentLevel and
 * CheckpointReached before showing a GameplayScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TileEngine;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class LevelTests
    {
        readonly GameFixture game;

        public LevelTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>
        /// Scans 60 rows of 900 columns row by row and returns the first match, so where a code
        /// appears more than once the topmost, then leftmost, cell wins. A code that is absent
        /// fails the test instead of returning a default.
        /// </summary>
        static Vector2 cellOf(string code)
        {
            for (int y = 0; y < 60; y++)
                for (int x = 0; x < 900; x++)
                    if (TileMap.CellCodeValue(x, y) == code)
                        return new Vector2(x, y);
            throw new Xunit.Sdk.XunitException("no " + code);
        }

        static Vector2 pixelsOf(Vector2 cell)
        {
            // Both coordinates are multiplied by Tile.Width, so the result is the cell's top-left
            // corner in world pixels when tiles are as tall as they are wide.
            return cell * Tile.Width;
        }

        [Fact]
        public void LevelOnePassesTheCheckpointEndsInTheTallyAndAContinuesToLevelTwo()
        {
            // Per the asserts that follow, the true argument opens level 1 with no checkpoint
            // reached.
            game.Show(new GameplayScreen(true));
            Assert.Equal(1, LevelManager.CurrentLevel);
            Assert.False(LevelManager.CheckpointReached);

            // The tank starts 96 px before the CHECK cell, and its own forward run carries it onto
            // the cell.
            LevelManager.player.WorldLocation = pixelsOf(cellOf("CHECK")) - new Vector2(96, 0);
            game.RunUntil(() => LevelManager.CheckpointReached);

            LevelManager.player.WorldLocation = pixelsOf(cellOf("WIN")) - new Vector2(48, 0);
            game.RunUntil(() => LevelManager.player.Win);
            // The score is read after the win but before the tally screen, so the increase
            // asserted below comes from the tally.
            int scoreBefore = LevelManager.Score;
            game.WaitFor<EndGamePlayScreen>();
            Assert.True(LevelManager.Score > scoreBefore);

            // Space on the tally screen opens the next level with the checkpoint flag cleared
            // again.
            game.Press(Keys.Space);
            game.WaitFor<GameplayScreen>();
            Assert.Equal(2, LevelManager.CurrentLevel);
            Assert.False(LevelManager.CheckpointReached);
        }

        [Fact]
        public void EveryLevelOpensWithItsMapAndRuns()
        {
            for (int level = 1; level <= 15; level++)
            {
                LevelManager.CurrentLevel = level;
                LevelManager.CheckpointReached = false;
                // Each level's screen takes the previous one's place. Right after loading, the
                // tank's cell is compared with the START code before any frame runs.
                game.Replace(new GameplayScreen(false));

                // As loaded, before the first frame, the tank stands on the map's START cell.
                Assert.Equal(cellOf("START"), TileMap.GetCellByPixel(LevelManager.player.WorldLocation));
                // Five frames check that the level updates without the tank being disabled at the
                // start.
                game.Frames(5);
                Assert.True(LevelManager.player.Enabled);
            }
        }

        [Fact]
        public void TheCameraFollowsTheTankAlongTheLevel()
        {
            game.Show(new GameplayScreen(true));
            // The tank's screen X is recorded so that, after the camera has scrolled, the tank can
            // be shown to hold the same place on screen.
            float screenX = Camera.WorldToScreen(LevelManager.player.WorldLocation).X;
            float cameraX = Camera.Position.X;

            game.Frames(60);

            // After 60 frames the camera has moved more than 200 px right, and the tank's screen X
            // matches its earlier value to zero decimal places.
            Assert.True(Camera.Position.X > cameraX + 200);
            Assert.Equal(screenX, Camera.WorldToScreen(LevelManager.player.WorldLocation).X, 0);
        }

        [Fact]
        public void ADeathAfterTheCheckpointCostsALifeAndRestartsAtCheck()
        {
            GameplayScreen first = game.Show(new GameplayScreen(true));
            int lives = LevelManager.CurrentLives;
            // Unlike the first test, the tank starts 48 px to the right of the CHECK cell's corner
            // rather than before it.
            LevelManager.player.WorldLocation = pixelsOf(cellOf("CHECK")) + new Vector2(48, 0);
            game.RunUntil(() => LevelManager.CheckpointReached);

            LevelManager.player.Kill();
            // A death reloads the level as a new GameplayScreen, so the wait ends once a gameplay
            // screen other than the first is on top.
            game.RunUntil(() => game.Top<GameplayScreen>() != null && game.Top<GameplayScreen>() != first);

            Assert.Equal(lives - 1, LevelManager.CurrentLives);
            // Only the column is compared: the restart puts the tank in CHECK's column, while its
            // height is left to the level.
            Assert.Equal(cellOf("CHECK").X, TileMap.GetCellByPixelX((int)LevelManager.player.WorldLocation.X));
            Assert.True(LevelManager.player.Enabled);
        }

        [Fact]
        public void DestroyingTheRingOnTheLastLevelEndsTheGameInTheStoryAndBackToTheMenu()
        {
            // The manager is initialized because, after the last level, the story adds the final
            // score.
            game.Screens.highscoreManager.Initialize(Microsoft.Xna.Framework.PlayerIndex.One);
            LevelManager.CurrentLevel = 15;
            LevelManager.CheckpointReached = false;
            game.Show(new GameplayScreen(false));
            // The ring is LevelManager's private static redRing, reached by reflection.
            RedRing ring = (RedRing)typeof(LevelManager)
                .GetField("redRing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .GetValue(null);

            // Every hit the three phases take, landing as shots would, frame by frame.
            game.RunUntil(() =>
            {
                // Each frame calls CaluclateDamage twenty times until ringState reaches Final;
                // from there the game sets GameBeaten by itself.
                for (int i = 0; i < 20; i++)
                    ring.CaluclateDamage();
                return ring.ringState == RedRing.GameState.Final;
            });
            game.RunUntil(() => LevelManager.GameBeaten);
            game.WaitFor<EndGamePlayScreen>();

            // Space leaves the tally for the story, and Enter leaves the story for the main menu.
            game.Press(Keys.Space);
            game.WaitFor<StoryScreen>();
            game.Press(Keys.Enter);
            game.WaitFor<MainMenuScreen>();
        }

        [Fact]
        public void ATankStoppedByAStepSinksOntoTheLethalCellsAndRestartsAtStartWithALifeLess()
        {
            GameplayScreen first = game.Play();
            int lives = LevelManager.CurrentLives;
            // The tileset is loaded through the screen's private content manager so that, once the
            // screen is replaced, the test can show the texture was disposed with it.
            Texture2D tiles = ((ContentManager)typeof(GameplayScreen)
                .GetField("content", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(first)).Load<Texture2D>("Textures\\tileset1e");

            // Past the first gap, with no jump the tank runs into level 1's first step at column 75.
            LevelManager.player.WorldLocation = pixelsOf(new Vector2(60, 40));
            // The wait ends when a new GameplayScreen has replaced the first, which is how a death
            // shows up here.
            game.RunUntil(() => game.Top<GameplayScreen>() != null && game.Top<GameplayScreen>() != first);

            Assert.Equal(lives - 1, LevelManager.CurrentLives);
            Assert.Equal(cellOf("START"), TileMap.GetCellByPixel(LevelManager.player.WorldLocation));
            // The level it replaces has let go of its content.
            Assert.True(tiles.IsDisposed);
        }

        [Fact]
        public void TheTankFallsIntoAGapAndDiesOnTheLethalCells()
        {
            game.Show(new GameplayScreen(true));
            Vector2 gap = cellOf("LETHAL");
            // The tank starts 4 px left of the gap's column and four rows above it, so it drops
            // straight into the gap.
            LevelManager.player.WorldLocation = new Vector2(gap.X * Tile.Width - 4, (gap.Y - 4) * Tile.Height);

            // A disabled tank is how the death shows.
            game.RunUntil(() => !LevelManager.player.Enabled);
        }
    }
}
