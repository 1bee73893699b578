/*
 * Sets up the game host: a 1280x720 back buffer, the sound banks, a screen manager with the intro
 * screen queued, and gamer services, all registered as components. Update and Draw defer to the
 * base class, which runs those components; Draw first clears the frame to black.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TileEngine;
using EasyStorage;
namespace Red_Ring_Of_Death
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        ScreenManager screenManager;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;

            //Init SoundManager.
            SoundManager.Initialize(this,
                                    "RedRingOfDeath.xgs",
                                    "RedRingOfDeath.xwb",
                                    "RedRingOfDeath.xsb");

            //Screen Manager contains the different screens which can be displayed.
            screenManager = new ScreenManager(this);
            // The intro screen is the only screen added here, so play begins on it.
            Components.Add(screenManager);
            screenManager.AddScreen(new IntroScreen());

            Components.Add(new GamerServicesComponent(this));
        }
        protected override void LoadContent()
        {
        }

        protected override void Draw(GameTime gameTime)
        {
            // Clearing first lets the components drawn in base.Draw paint over a black frame.
            GraphicsDevice.Clear(Color.Black);

            base.Draw(gameTime);
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }
    }
}
