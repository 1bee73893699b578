/*
 * Checks how game objects move against the tile map. A bare 48-pixel Body is driven at a fixed
 * velocity and compared with cell edges, and a real Player is driven through InputManager's key
 * states.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using TileEngine;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class GameObjectTests
    {
        /// <summary>
        /// A 48x48 box with no art, set up like the game's walkers and flyers.
        /// </summary>
        class Body : GameObject
        {
            /// <summary>
            /// A collision rectangle at 0,0 the size of the frame makes the body exactly one cell,
            /// so its edges fall on multiples of 48.
            /// </summary>
            public Body(float x, float y, bool flies, bool blocksAtLedges)
            {
                worldLocation = new Vector2(x, y);
                frameWidth = 48;
                frameHeight = 48;
                CollisionRectangle = new Rectangle(0, 0, 48, 48);
                enabled = true;
                flyer = flies;
                codeBasedBlocks = blocksAtLedges;
            }

            public new Vector2 Velocity
            {
                get { return velocity; }
                set { velocity = value; }
            }

            public bool OnGround { get { return onGround; } }
            public Vector2 Moved { get { return moveAmount; } }
        }

        class WatchedPlayer : Player
        {
            public WatchedPlayer(ContentManager content) : base(content) { }

            public string Animation { get { return currentAnimation; } }
        }

        readonly GameFixture game;

        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0));

        public GameObjectTests(GameFixture fixture)
        {
            game = fixture;
            // Ground in row 10 from column 0 to 19, a wall at column 12 (rows 8-9), a ceiling
            // at row 5 over columns 2-4.
            MapFile.Load(40, "0 10 20 1", "12 8 1 1", "12 9 1 1", "2 5 3 1");
            Camera.WorldRectangle = new Rectangle(0, 0, 40 * 48, 60 * 48);
        }

        /// <summary>
        /// Velocity is set again before every Update because Update changes it, as the landing
        /// test's zero shows, so each frame asks for the same speed.
        /// </summary>
        static void run(Body body, Vector2 velocity, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                body.Velocity = velocity;
                body.Update(frame);
            }
        }

        [Fact]
        public void AFallingBodyLandsFlushOnTheGround()
        {
            Body body = new Body(100, 300, false, false);

            run(body, new Vector2(0, 900), 60);

            // Falling 15 px a frame from y 300, the body meets the ground's top at 480 within
            // about nine frames, and its top rests at 9 * 48 = 432 instead of reaching 1200.
            Assert.Equal(9 * 48, body.WorldLocation.Y, 2);
            Assert.True(body.OnGround);
            Assert.Equal(0, body.Velocity.Y);
        }

        [Fact]
        public void AWallStopsTheSidewaysMove()
        {
            Body body = new Body(10 * 48, 9 * 48, false, false);

            run(body, new Vector2(300, 20), 60);

            // Moving 5 px a frame from x 480, the right edge would pass the wall's left side at
            // 576 within about ten frames; the small downward speed keeps it grounded.
            Assert.True(body.WorldLocation.X + 48 <= 12 * 48);
            Assert.Equal(0, body.Moved.X);
        }

        [Fact]
        public void ACeilingStopsTheRiseAtTheCellBelowIt()
        {
            Body body = new Body(3 * 48, 9 * 48, false, false);

            run(body, new Vector2(0, -800), 20);

            // Rising about 13 px a frame from 432, the body meets the ceiling cell, which spans
            // 240 to 288, and stops with its top at 288.
            Assert.Equal(6 * 48, body.WorldLocation.Y, 2);
        }

        [Fact]
        public void AWalkerWithCodeBasedBlocksStopsAtTheLedgeAndOneWithoutFallsOff()
        {
            Body careful = new Body(18 * 48, 9 * 48, false, true);
            Body careless = new Body(18 * 48, 9 * 48, false, false);

            run(careful, new Vector2(200, 20), 60);
            run(careless, new Vector2(200, 20), 60);

            // Both start with the right edge at 912, and the ground ends at 960; 200 px over 60
            // frames would carry both well past it, so only the careful one can still be at 432.
            Assert.Equal(9 * 48, careful.WorldLocation.Y, 2);
            Assert.True(careful.WorldLocation.X + 48 <= 20 * 48 + 2);
            Assert.True(careless.WorldLocation.Y > 9 * 48 + 1);
        }

        [Fact]
        public void AFlyerPassesThroughTheMap()
        {
            Body body = new Body(10 * 48, 8 * 48, true, false);

            run(body, new Vector2(300, 0), 30);

            // Five px a frame for 30 frames moves it 150 px, from 480 to 630, past the wall's far
            // side at 624.
            Assert.True(body.WorldLocation.X > 13 * 48);
        }

        [Fact]
        public void TheTanksJumpStripHandsBackToRunWhenItHasPlayed()
        {
            WatchedPlayer tank = new WatchedPlayer(game.Game.Content);
            tank.WorldLocation = new Vector2(48, 8 * 48);
            InputManager.GamePadState = InputManager.LastGamePadState = new GamePadState();
            InputManager.KeyboardState = InputManager.LastKeyboardState = new KeyboardState();
            for (int i = 0; i < 5; i++)
                tank.Update(frame);

            InputManager.KeyboardState = new KeyboardState(Keys.Space);
            tank.Update(frame);
            Assert.Equal("jump", tank.Animation);
            Assert.True(tank.Velocity.Y < 0);

            // Copying the state makes Space held rather than newly pressed, so the loop times the
            // jump strip alone; 10 to 20 frames is a sixth to a third of a second.
            InputManager.LastKeyboardState = InputManager.KeyboardState;
            int frames = 0;
            while (tank.Animation == "jump" && frames < 60)
            {
                tank.Update(frame);
                frames++;
            }
            Assert.Equal("run", tank.Animation);
            Assert.InRange(frames, 10, 20);
        }

        [Fact]
        public void NothingLeavesTheWorld()
        {
            Body body = new Body(30, 30, true, false);

            run(body, new Vector2(-900, -900), 10);
            Assert.Equal(Vector2.Zero, body.WorldLocation);

            run(body, new Vector2(5000, 5000), 60);
            // At about 83 px a frame the body stops at 1920 - 48 and 2880 - 48, the world's far
            // corner less its own size.
            Assert.Equal(new Vector2(39 * 48, 59 * 48), body.WorldLocation);
        }
    }
}
