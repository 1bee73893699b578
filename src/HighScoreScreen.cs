/*
 * Shows one page of local high scores over a background image and returns to the main menu when B
 * is pressed. LoadContent loads the textures and then calls Initialize, which requests the first
 * page of ten entries from the screen manager's highscore manager. Draw renders a centred title,
 * one row per fetched entry with a rank, gamertag and score, and a B-button prompt. The page index
 * is set to zero and not changed here, so only the first page is shown.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TileEngine;
using EasyStorage;
#endregion

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// This screen is used to display the highscore list.
    /// </summary>
    public class HighScoreScreen : GameScreen
    {
        #region Fields

        ContentManager content;
        Texture2D background;
        TopScoreEntry[] highscoresLocal;
        Texture2D buttonsA;
        Texture2D buttonsB;
        /// <summary>
        /// Rows per page; also used with pageIndex to number rows, so page 1 would start at rank
        /// 11.
        /// </summary>
        private const int pageSize = 10;
        private int pageIndex;
        private int sizeLocal;

        #endregion

        #region Initialization

        /// <summary>
        /// Constructor sets the screen's transition time.
        /// </summary>
        public HighScoreScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }


        /// <summary>
        /// Called when the screen is intialized and governs which highscore
        /// entries are visible.
        /// </summary>
        public void Initialize()
        {
            pageIndex = 0;
            highscoresLocal = this.ScreenManager.highscoreManager.GetLocalHighscores(pageSize, pageIndex);
            sizeLocal = this.ScreenManager.highscoreManager.GetCount(0);
        }


        /// <summary>
        /// Load the screen's graphical elements and invoke the
        /// (Initialize) method that populates the highscore board.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();
            
            // The content manager is created only on the first load, so a reloaded screen reuses
            // it; UnloadContent frees what it loaded.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            background = content.Load<Texture2D>("Textures\\ScoreSheetBG");
            buttonsA = content.Load<Texture2D>("Textures\\Buttons\\xboxControllerButtonA");
            buttonsB = content.Load<Texture2D>("Textures\\Buttons\\xboxControllerButtonB");

            // Initialize is called from here, so the board is fetched again every time content
            // loads.
            Initialize();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// Returns to the main menu when the B button is pressed.
        /// </summary>
        public override void HandleInput()
        {
            if (InputManager.IsNewButtonPress(Buttons.B))
            {
                // Music stops before the screen exits and the main menu is pushed in its place.
                SoundManager.StopMusic();
                ExitScreen();
                ScreenManager.AddScreen(new MainMenuScreen());
            }
        }
        #endregion

        #region Update and Draw

        /// <summary>
        /// Updates the screen.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
                                                       bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        /// <summary>
        /// Draws the highscore list using the highscore manager.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont generalFont = ScreenManager.Font;
            SpriteFont overlayFont = ScreenManager.FontOverlay;
            SpriteFont smallFont = ScreenManager.FontSmall;
            
            spriteBatch.Begin();

            spriteBatch.Draw(background, new Rectangle(0,0,background.Width,background.Height), Color.White);

            String highscoreMenu = "Highscores";
            Vector2 highscoresSize = generalFont.MeasureString(highscoreMenu);
            // Centres the title horizontally: x = (viewport width - text width) / 2, e.g. (1280 -
            // 300) / 2 = 490 for a 300-pixel-wide string; y is fixed at 65.
            Vector2 highscorePoint = new Vector2((ScreenManager.GraphicsDevice.Viewport.Width - highscoresSize.X) / 2,65);

            spriteBatch.DrawString(generalFont, highscoreMenu, highscorePoint, Color.White);
            // The same text is drawn again in the overlay font at the same point, layering it over
            // the first pass.
            spriteBatch.DrawString(overlayFont, highscoreMenu, highscorePoint, Color.White);

            //this displays the highscore entries on the screen.
            Vector2 position = new Vector2(320, 140);
            for (int i = 0; i < highscoresLocal.Length; i++)
            {
                // Null slots are not drawn, but the row position still advances below, leaving a
                // blank row.
                if (highscoresLocal[i] != null)
                {
                    // Rank is global across pages: page 0 with slot i = 2 gives 0 * 10 + 3, shown
                    // as 3.
                    String currentIndex = (pageIndex*pageSize)+(i+1)+ ".";
                    Vector2 gamerSize = smallFont.MeasureString(currentIndex);
                    Vector2 valueSize = smallFont.MeasureString(Convert.ToString(highscoresLocal[i].Score));
                
                    // Using the text width as origin right-aligns the rank so its right edge sits
                    // at x = 320.
                    spriteBatch.DrawString(smallFont, currentIndex, position, Color.White, 0, new Vector2(gamerSize.X, 0), 1, SpriteEffects.None, 0);
                    spriteBatch.DrawString(smallFont, highscoresLocal[i].Gamertag, new Vector2(position.X + 200, position.Y), Color.White);
                    // The score is right-aligned the same way at x = 320 + 750 = 1070; the
                    // gamertag starts left-aligned at x = 520.
                    spriteBatch.DrawString(smallFont, Convert.ToString(highscoresLocal[i].Score), new Vector2(position.X + 750, position.Y), Color.White, 0, new Vector2(valueSize.X, 0), 1, SpriteEffects.None, 0);
                }

                // Rows are spaced by the general font's line spacing even though each row is drawn
                // in the small font.
                position.Y += generalFont.LineSpacing;
            }
            String mainMenu = "Main Menu";
            spriteBatch.DrawString(smallFont, mainMenu, new Vector2(950, 590), Color.White);
            spriteBatch.Draw(buttonsB, new Vector2(870, 590), null, Color.White, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 1);
            
            spriteBatch.End();
                        
            base.Draw(gameTime);
        }
        #endregion
    }
}
