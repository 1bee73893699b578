/*
 * Ends a run by recording LevelManager.Score in the high score table and showing the same glowing
 * score box as the end-of-level sheet. It also offers a menu to return to the main menu, retry, or
 * view high scores. Update submits the score on its first call only. Draw slides the box in, turns
 * on the glow pulse once the transition ends, and draws the menu only when the screen is active.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Red_Ring_Of_Death
{
    class GameOverScreen : MenuScreen
    {
        #region Fields
        Texture2D background;
        Texture2D scoreBoxFX;
        Texture2D scoreBox;
        /// <summary>
        /// Set by Draw after the transition-on ends; Update pulses the glow only while it is true.
        /// </summary>
        bool fadeStats;
        float glowAlpha;
        float fadeIncrement;
        /// <summary>
        /// Set on the first Update, so the score enters the high score table once and not on every
        /// frame.
        /// </summary>
        bool highScoreAdded;
        #endregion

        #region Properties
        public float GlowAlpha
        {
            get { return glowAlpha; }
            set
            {
                // Clamping lands exactly on 0.3 or 1, which lets Update find the turning points
                // with ==.
                glowAlpha = MathHelper.Clamp(value, 0.3f, 1f);
            }
        }
        #endregion

        #region Constructor
        public GameOverScreen()
            : base("")
        {
            TransitionOnTime = TimeSpan.FromSeconds(1f);
            TransitionOffTime = TimeSpan.FromSeconds(0f);

            glowAlpha = 1.0f;
            fadeStats = false;
            fadeIncrement = 0.2f;

            MenuEntry mainMenuEntry = new MenuEntry("Main Menu");
            MenuEntry resumeGameMenuEntry = new MenuEntry("Try Again");
            MenuEntry highScoresMenuEntry = new MenuEntry("High Scores");

            // Entries are listed in the order they are added to MenuEntries: Main Menu, Try Again,
            // High Scores.
            mainMenuEntry.Selected += mainMenuEntrySelected;
            resumeGameMenuEntry.Selected += resumeMenuEntrySelected;
            highScoresMenuEntry.Selected += highScoresMenuEntrySelected;

            MenuEntries.Add(mainMenuEntry);
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(highScoresMenuEntry);

            highScoreAdded = false;
        }
        #endregion


        #region Menu Entries
        void mainMenuEntrySelected(object sender, EventArgs e)
        {
            SoundManager.StopMusic();
            ExitScreen();
            ScreenManager.AddScreen(new MainMenuScreen());
        }

        /// <summary>
        /// Unlike the other two entries, this one does not call ExitScreen itself. It starts a
        /// GameplayScreen with true, where the end-of-level sheet passes false.
        /// </summary>
        void resumeMenuEntrySelected(object sender, EventArgs e)
        {
            SoundManager.StopMusic();
            LoadingScreen.Load(ScreenManager, true,
                new GameplayScreen(true));
        }

        void highScoresMenuEntrySelected(object sender, EventArgs e)
        {
            SoundManager.StopMusic();
            // Stopping first and then playing Menu restarts the menu track for the high score
            // screen.
            SoundManager.PlayMusic("Menu");
            ExitScreen();
            ScreenManager.AddScreen(new HighScoreScreen());
        }
        #endregion

        #region Load content
        public override void LoadContent()
        {
            base.LoadContent();

            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");
                       
            background = content.Load<Texture2D>("Textures\\ScoreSheetBG");
            scoreBoxFX = content.Load<Texture2D>("Textures\\ScoreSheetFX");
            scoreBox = content.Load<Texture2D>("Textures\\BlackBox");

            SoundManager.PlayMusic("Menu");
        }
        #endregion


        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (highScoreAdded == false)
            {
                highScoreAdded = true;
                ScreenManager.highscoreManager.AddHighScore(LevelManager.Score);
            }

            if (fadeStats == true)
            {
                // in order to have an animation independent from the update 
                // speed
                float timer = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // At 0.2 per second the glow dims from 1 to 0.3 in 3.5 seconds before the sign
                // flip turns it back.
                GlowAlpha -= timer * fadeIncrement;
                
                if (GlowAlpha == 0.3f || GlowAlpha == 1f)
                {
                    fadeIncrement *= -1;
                }
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            Vector2 scoreBoxLocation = new Vector2
                (ScreenManager.GraphicsDevice.Viewport.Width / 2 - scoreBox.Width / 2, ScreenManager.GraphicsDevice.Viewport.Height / 2 - scoreBox.Height / 2);

            // Set transition effect
            float transitionOffset =
                TransitionPosition * 800f;
            // While transitioning on, the box sits TransitionPosition × 800 pixels above centre;
            // otherwise it is centred and the glow starts.
            if (ScreenState == ScreenState.TransitionOn)
                scoreBoxLocation.Y -= transitionOffset;
            else
            {
                scoreBoxLocation.Y = ScreenManager.GraphicsDevice.Viewport.Height / 2 - scoreBox.Height / 2;
                fadeStats = true;
            }

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.FontSmall;

            spriteBatch.Begin();

            spriteBatch.Draw(background, new Vector2(0, 0),
                new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));

            if (fadeStats == true)
                spriteBatch.Draw(scoreBoxFX, new Vector2(scoreBoxLocation.X - 25, scoreBoxLocation.Y - 25), Color.White * GlowAlpha);
            spriteBatch.Draw(scoreBox, scoreBoxLocation,
                    new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));

            // The batch is ended before base.Draw, so the menu is drawn afterwards, over the box.
            // During transitions only the background and box show.
            spriteBatch.End();

            if (ScreenState == ScreenState.Active)
                base.Draw(gameTime);
        }
        #endregion
    }
}
