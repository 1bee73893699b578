using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TileEngine;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    /// <summary>
    /// The game's own levels as it loads them, played with the keys a player uses.
    /// </summary>
    [Collection("Game")]
    public class GameplayTests
    {
        readonly GameFixture game;

        public GameplayTests(GameFixture fixture)
        {
            game = fixture;
        }

        static List<T> enemies<T>(string name)
        {
            return (List<T>)typeof(LevelManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        /// <summary>
        /// Puts the tank on the cell and the camera 192 px to its left, as LoadLevel does at START.
        /// </summary>
        static void moveTank(int cellX, int cellY)
        {
            LevelManager.player.WorldLocation = new Vector2(cellX, cellY) * Tile.Width;
            Camera.Position = new Vector2(cellX * Tile.Width - 192, cellY * Tile.Height);
        }

        [Fact]
        public void AShamblerThatTouchesTheTankHurtsItAndShotsKillForAHundredTimesTheMultiplier()
        {
            game.Play();
            List<Shamblers> shamblers = enemies<Shamblers>("shamblers");
            int count = shamblers.Count;

            // The first shambler walks ahead of the tank, which catches it up.
            game.RunUntil(() => LevelManager.player.healthBar.currentHealth < 100);
            Assert.Equal(0, LevelManager.Score);

            game.Hold(Keys.NumPad6, 1);
            game.RunUntil(() => shamblers.Count < count);
            Assert.Equal(100, LevelManager.Score);

            // The kill raised the multiplier to 1.1: the next kill, the turret ahead, is worth 110.
            game.Hold(Keys.NumPad6, 120);
            Assert.Equal(210, LevelManager.Score);
        }

        [Fact]
        public void ACoinAddsTwoThousandAndTheSpreadPickupFiresThreeShots()
        {
            game.Play();
            moveTank(35, 37);
            game.Frames(2);
            Assert.Equal(2000, LevelManager.Score);

            int shots = WeaponManager.Shots.Count;
            game.Press(Keys.NumPad6);
            Assert.Equal(shots + 1, WeaponManager.Shots.Count);

            game.Frames(25);
            moveTank(365, 38);
            game.Frames(2);
            shots = WeaponManager.Shots.Count;
            game.Press(Keys.NumPad6);
            Assert.Equal(shots + 3, WeaponManager.Shots.Count);

            // All three shots meet a shambler at the muzzle in one frame: it dies once, for one
            // score, and the other two fly on.
            game.Frames(25);
            moveTank(365, 38);
            Shamblers shambler = enemies<Shamblers>("shamblers")[0];
            shambler.WorldLocation = LevelManager.player.Center + new Vector2(10, -24);
            int score = LevelManager.Score + 100 * (int)typeof(LevelManager).GetField("multiplier", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null) / 10;
            shots = WeaponManager.Shots.Count;
            game.Press(Keys.NumPad6);
            Assert.False(shambler.Enabled);
            Assert.Equal(score, LevelManager.Score);
            Assert.Equal(shots + 2, WeaponManager.Shots.Count);
        }

        [Fact]
        public void AnEmpClearsTheEnemiesOnScreenOnly()
        {
            game.Play();
            List<Shamblers> shamblers = enemies<Shamblers>("shamblers");
            int count = shamblers.Count;
            int turrets = enemies<AutoTurret>("autoTurrets").Count;
            Assert.Contains(shamblers, s => Camera.ObjectIsVisible(s.WorldRectangle));

            // As a smart bomb pickup arms it.
            LevelManager.player.SmartBombActive = true;
            game.Press(Keys.Y);

            Assert.DoesNotContain(shamblers, s => Camera.ObjectIsVisible(s.WorldRectangle));
            Assert.Equal(count - 1, shamblers.Count);
            Assert.Equal(turrets, enemies<AutoTurret>("autoTurrets").Count);
        }

        [Fact]
        public void TheShieldStopsATurretsShot()
        {
            LevelManager.CurrentLevel = 2;
            LevelManager.CheckpointReached = false;
            game.Show(new GameplayScreen(false));
            Player tank = LevelManager.player;
            ShieldBar shield = (ShieldBar)typeof(Player).GetField("shieldBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tank);
            // Twenty cells of open ground before the turret at column 261.
            moveTank(241, 40);
            float health = tank.healthBar.currentHealth;

            // The raised shield drains 0.2 a frame; the turret's first shot takes 7 more.
            game.Hold(Keys.A, 100);

            Assert.True(shield.lifeRemaining < 100 - 101 * 0.2f - 6);
            Assert.Equal(health, tank.healthBar.currentHealth);
        }
    }
}
