/*
 * Shows a credits screen that fades in over half a second. It loads a background and a B-button
 * icon through its own ContentManager, draws role headings and names centred on the viewport, and
 * leaves for a new main menu when B is pressed. Each text line is drawn twice at the same
 * position: once in a base font, then again in an overlay font at half strength. The background
 * and all credit text are scaled by TransitionAlpha, so they fade in with the screen transition.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Credits screen.
    /// </summary>
    public class CreditsScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Owned by this screen alone, so unloading it releases only the textures this screen
        /// loaded.
        /// </summary>
        ContentManager content;

        Texture2D background;
        Texture2D buttonsB;

        #endregion

        #region Load/Draw

        public CreditsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public override void LoadContent()
        {
            // Reuses the existing manager if LoadContent runs again instead of creating a second
            // one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            background = content.Load<Texture2D>(@"Textures\RedPulse");
            buttonsB = content.Load<Texture2D>(@"Textures\Buttons\xboxControllerButtonB");

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // Unload releases every asset loaded through this screen's own manager.
            content.Unload();
        }

        /// <summary>
        /// User input for the screen
        /// </summary>
        public override void HandleInput()
        {
            // The music stops, the screen exits, and a new MainMenuScreen is added, in that order.
            // The menu is therefore a fresh instance, not an earlier one being resumed.
            if (InputManager.IsNewButtonPress(Buttons.B))
            {
                SoundManager.StopMusic();
                ExitScreen();
                this.ScreenManager.AddScreen(new MainMenuScreen());
            }
        }

        /// <summary>
        /// Draw the credits
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Four fonts are used: the large pair for role headings and the small pair for names,
            // each pair being a base font and its overlay.
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font1 = ScreenManager.Font;
            SpriteFont font2 = ScreenManager.FontSmall;
            SpriteFont fontOverlay = ScreenManager.FontOverlay;
            SpriteFont fontSmallOverlay = ScreenManager.FontSmallOverlay;

            // The back button and its label are drawn in plain white without TransitionAlpha. They
            // appear at full strength at once, while the background and the credits fade in.
            spriteBatch.Begin();

            #region Background

            // Draw background
            spriteBatch.Draw(background, new Rectangle(0, 0, background.Width, background.Height), Color.White * TransitionAlpha);

            #endregion

            #region Back Button

            // Draw button
            spriteBatch.Draw(buttonsB, new Vector2(840.0f, 600.0f), null, Color.White, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1.0f);

            // Draw exit text
            spriteBatch.DrawString(font1, "Back", new Vector2(920.0f, 600.0f), Color.White);

            #endregion

            #region Credits
            // Studio name
            spriteBatch.DrawString(font1, "Lantern Forge Games", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Lantern Forge Games").X / 2, 70.0f), Color.White * TransitionAlpha);
            // The overlay pass reuses font1's measured width so it lines up exactly with the base
            // text. At 0.5 times TransitionAlpha it blends over the base text at half strength. On
            // a 1280-wide viewport, a heading measuring 400 pixels starts at 640 - 200 = 440.
            spriteBatch.DrawString(fontOverlay, "Lantern Forge Games", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Lantern Forge Games").X / 2, 70.0f), Color.White * 0.5f * TransitionAlpha);

            // Lead Design/Level Design/Programming
            spriteBatch.DrawString(font1, "Lead Design/Level Design/Programming", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Lead Design/Level Design/Programming").X / 2, 140.0f), Color.White * TransitionAlpha);
            // Each section's heading sits at 70, 140, 260, 380 or 500, and its name sits 50 pixels
            // below the heading.
            spriteBatch.DrawString(fontOverlay, "Lead Design/Level Design/Programming", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Lead Design/Level Design/Programming").X / 2, 140.0f), Color.White * 0.5f*TransitionAlpha);
            // Person 1
            spriteBatch.DrawString(font2, "Alex Marlow", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Alex Marlow").X / 2, 190.0f), Color.White * TransitionAlpha);
            // Names are measured with font2, not font1, so they centre correctly in the smaller
            // font.
            spriteBatch.DrawString(fontSmallOverlay, "Alex Marlow", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Alex Marlow").X / 2, 190.0f), Color.White * 0.5f * TransitionAlpha);

            // Game Design/Level Design/Prototyping
            spriteBatch.DrawString(font1, "Game Design/Level Design/Prototyping", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Game Design/Level Design/Prototyping").X / 2, 260.0f), Color.White * TransitionAlpha);
            // The sections after the first step down by 120 pixels, and the name rows follow the
            // same spacing.
            spriteBatch.DrawString(fontOverlay, "Game Design/Level Design/Prototyping", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Game Design/Level Design/Prototyping").X / 2, 260.0f), Color.White * 0.5f * TransitionAlpha);
            // Person 2
            spriteBatch.DrawString(font2, "Jamie Corwin", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Jamie Corwin").X / 2, 310.0f), Color.White * TransitionAlpha);
            spriteBatch.DrawString(fontSmallOverlay, "Jamie Corwin", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Jamie Corwin").X / 2, 310.0f), Color.White * 0.5f * TransitionAlpha);
            
            // Graphic Artist
            spriteBatch.DrawString(font1, "Graphic Artist", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Graphic Artist").X / 2, 380.0f), Color.White * TransitionAlpha);
            spriteBatch.DrawString(fontOverlay, "Graphic Artist", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Graphic Artist").X / 2, 380.0f), Color.White * 0.5f * TransitionAlpha);
            // Person 3
            spriteBatch.DrawString(font2, "Sam Petrov", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Sam Petrov").X / 2, 430.0f), Color.White * TransitionAlpha);
            spriteBatch.DrawString(fontSmallOverlay, "Sam Petrov", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Sam Petrov").X / 2, 430.0f), Color.White * 0.5f * TransitionAlpha);

            // Music/Sound Effects
            spriteBatch.DrawString(font1, "Music/Sound Effects", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Music/Sound Effects").X / 2, 500.0f), Color.White * TransitionAlpha);
            // The last section's name row at 550 sits just above the back button row at 600.
            spriteBatch.DrawString(fontOverlay, "Music/Sound Effects", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font1.MeasureString("Music/Sound Effects").X / 2, 500.0f), Color.White * 0.5f * TransitionAlpha);
            // Person 4
            spriteBatch.DrawString(font2, "Chris Halden", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Chris Halden").X / 2, 550.0f), Color.White * TransitionAlpha);
            spriteBatch.DrawString(fontSmallOverlay, "Chris Halden", new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font2.MeasureString("Chris Halden").X / 2, 550.0f), Color.White * 0.5f * TransitionAlpha);
            #endregion

            // The batch is closed before base.Draw runs, so this screen's drawing stays in one
            // Begin/End pair.
            spriteBatch.End();

            base.Draw(gameTime);
        }

        #endregion

    }

}
