/*
 * Checks three enemies' rules by building each one straight from the shared game's content and
 * stepping it with hand-made GameTime values. The constructor reloads the map and resets the
 * camera before every test, so no test inherits another's world.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using TileEngine;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class EnemyTests
    {
        readonly GameFixture game;
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        public EnemyTests(GameFixture fixture)
        {
            game = fixture;
            MapFile.Load(60);
            Camera.WorldRectangle = new Rectangle(0, 0, 60 * 48, 60 * 48);
            Camera.ViewPortWidth = 1280;
            Camera.ViewPortHeight = 720;
            Camera.Position = Vector2.Zero;
        }

        [Fact]
        public void ASpreadSnipersCappedSideShotsKeepTheirFifteenDegrees()
        {
            SpreadSniper sniper = new SpreadSniper(game.Game.Content, 20, 6);
            // One 0.85 s update stands in for many frames, so the sniper has shots out; their
            // positions are kept to measure each shot's next step.
            sniper.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.85)));
            Vector2[] before = sniper.Shots.Select(s => s.WorldLocation).ToArray();

            sniper.Update(frame);

            // Each shot's angle away from straight left, in degrees.
            double[] angles = sniper.Shots.Select((s, i) =>
            {
                Vector2 step = s.WorldLocation - before[i];
                // Atan2 of |dy| against -dx measures from straight left whichever way the shot
                // moves vertically: a step of (-10, 0) gives 0.0, and one of (-9.66, 2.59) gives
                // 15.0 after rounding.
                return Math.Round(MathHelper.ToDegrees((float)Math.Atan2(Math.Abs(step.Y), -step.X)), 1);
            }).OrderBy(a => a).ToArray();
            Assert.Equal(new[] { 0.0, 15.0, 15.0 }, angles);
        }

        [Fact]
        public void ABomberDropsOnlyOnAPlayerWithinTwiceTheDropBelowIt()
        {
            Bombers bomber = new Bombers(game.Game.Content, 20, 5);
            bomber.Update(frame);

            // Far to its right, and just out of reach on its left.
            bomber.calculateReleasePoint(40, 10);
            bomber.calculateReleasePoint(17, 10);
            Assert.False(bomber.Released);

            bomber.calculateReleasePoint(22, 10);
            Assert.True(bomber.Released);
        }

        [Fact]
        public void TwoHitsInOneFrameOnTheLastHitPointEndThePhase()
        {
            RedRing ring = new RedRing(game.Game.Content, 5, 5);
            // After 109 hits and an update the ring is still in Phase1, so the next hit is its
            // last; the two hits below go one past that before the update, and the phase must
            // still end.
            for (int i = 0; i < 109; i++)
                ring.CaluclateDamage();
            ring.Update(frame);
            Assert.Equal(RedRing.GameState.Phase1, ring.ringState);

            ring.CaluclateDamage();
            ring.CaluclateDamage();
            ring.Update(frame);

            Assert.Equal(RedRing.GameState.Transition1, ring.ringState);
        }
    }
}
