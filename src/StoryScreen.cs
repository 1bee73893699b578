/*
 * A story screen shown between levels. It picks a message for the current level, types it out one
 * character at a time over a pulsing background, and shows a pulsing "Press Start to Continue"
 * prompt. Draw advances and renders the typing with the same row and wrap logic as the intro, and
 * Update pulses the brightness. On a fresh Start press, HandleInput either starts the next level's
 * gameplay or, on level 15, returns to the main menu. On level 15 the score is also submitted to
 * the high score list once.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Story Screen
    /// </summary>
    public class StoryScreen : GameScreen
    {
        #region Getter Setter Region
        ContentManager content;

        private Texture2D background;

        /// <summary>
        /// 0.03 s per character. At 60 frames per second the timer passes it every second frame,
        /// giving about 30 characters per second.
        /// </summary>
        float timeDelay;
        float timer;

        float lineWidth;
        float maxLineWidth;

        int index;
        StringBuilder sb;

        string text;
        /// <summary>
        /// Five rows filled in turn; stringIndex is the row being typed.
        /// </summary>
        string[] rows;

        int stringIndex;

        /// <summary>
        /// Carries a double-space break over to the next character.
        /// </summary>
        bool interruptLine;

        float fadeIncrement;

        /// <summary>
        /// Ensures the high score is submitted only once on level 15, since Update runs every
        /// frame.
        /// </summary>
        bool highScoreAdded;

        float alpha;
        public float Alpha
        {
            get { return alpha; }
            set
            {
                alpha = MathHelper.Clamp(value, 0.3f, 1.0f);
            }
        }
        #endregion


        #region Constructor Region
        public StoryScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.0);
            interruptLine = false;

            timeDelay = 0.03f;
            timer = 0f;

            lineWidth = 0f;
            maxLineWidth = 920f;

            index = 0;
            stringIndex = 0;

            rows = new string[] { "", "", "", "", "" };

            sb = new StringBuilder("");

            // The text is fixed at construction, from the level number current at that moment.
            text = StoryText();

            alpha = 1f;
            fadeIncrement = 0.3f;

            highScoreAdded = false;


            SoundManager.PlayMusic("BG Hum");
        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            background = content.Load<Texture2D>(@"Textures\RedPulse");

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        #endregion


        #region Update and Draw

        public override void HandleInput()
        {
            /// Skip story 
            if (InputManager.IsNewButtonPress(Buttons.Start))
            {
                // On any level but 15, Start advances the level counter and clears the checkpoint
                // flag before loading gameplay.
                if (LevelManager.CurrentLevel != 15)
                {
                    SoundManager.StopMusic();
                    LevelManager.CurrentLevel++;
                    LevelManager.CheckpointReached = false;

                    // GameplayScreen is built with false and loaded through the loading screen.
                    LoadingScreen.Load(ScreenManager, true, new GameplayScreen(false));
                }

                else
                {
                    SoundManager.StopMusic();
                    // On level 15 this screen exits and the main menu is added directly, without a
                    // loading screen.
                    ExitScreen();
                    ScreenManager.AddScreen(new MainMenuScreen());
                }

            }
        }


        /// <summary>
        /// Game story text
        /// </summary>
        /// <returns></returns>
        private string StoryText()
        {
            // Only levels 3, 6, 9, 10, 13, 14 and 15 have a message. Any other level gives an
            // empty string, so nothing is typed and only the background and prompt show.
            switch (LevelManager.CurrentLevel)
            {
                case 3:
                    // A double space inside a message, as after "this zone:", forces a line break
                    // when typed.
                    return "You have exited the hard drive and reached the motherboard, but time is running out. The Red Ring will form soon. New dangers appear in this zone:  Choose the right path, but always keep moving!";
                case 6:
                    return "Binary Utility Device now entering the GPU. System temperature rising. Threat level: severe!  Quickly now, you must save the console before the Red Ring can activate!";
                case 9:
                    return "Too late! The Red Ring of Death is now active. It has disrupted your weapon system. Survive the Red Ring's attack long enough for us to get your weapons back online.";
                case 10:
                    return "Weapon system back online, but the Red Ring has escaped. You must catch up to the Red Ring of Death before it can reach the system core!";
                case 13:
                    return "You have reached the system core.   Warning: The Red Ring has begun attacking the Cental Processor, you must destroy it before a meltdown occurs!";
                case 14:
                    return "SYSTEM CRASH IMMINENT!  There it is!  This is your last chance, annhilate the Red Ring before the console gets fried!";
                case 15:
                    return "Congratulations!  You have defeated the Red Ring of Death.  Your console is finally safe.  ...  But for how long?";
                default:
                    return "";
            }
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (LevelManager.CurrentLevel == 15)
            {
                if (!highScoreAdded)
                {
                    highScoreAdded = true;
                    // LevelManager.Score is added on the first Update after construction on level
                    // 15.
                    ScreenManager.highscoreManager.AddHighScore(LevelManager.Score);
                }
            }

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Alpha -= (elapsedTime * fadeIncrement);

            // The clamp in Alpha makes exact hits on 0.3 and 1.0 possible; at 0.3 per second, each
            // half of the pulse lasts about 2.3 s.
            if (Alpha == 0.3f || Alpha == 1.0f)
            {
                fadeIncrement *= -1f;
                // The keyboard cue plays at a reversal only while characters remain to be typed.
                if (index < text.Length)

                    SoundManager.PlayCue("Keyboard Long");
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }


        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont fontSmall = ScreenManager.FontSmall;
            SpriteFont fontSmallOverlay = ScreenManager.FontSmallOverlay;
            SpriteFont fontSpecial = ScreenManager.Font;
            SpriteFont fontSpecialOverlay = ScreenManager.FontOverlay;

            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            spriteBatch.Begin();

            spriteBatch.Draw(background, new Rectangle(0, 0, background.Width, background.Height), Color.White * Alpha);

            if (index < text.Length)
            {
                timer += elapsedTime;


                // The timer is reset to 0 instead of keeping the excess, so at most one character
                // is added per Draw.
                if (timer > timeDelay)
                {
                    sb.Append(text[index]);
                    timer = 0;

                    Vector2 letterSize = fontSmall.MeasureString(text[index].ToString());

                    lineWidth += letterSize.X;

                    rows[stringIndex] = sb.ToString();

                    // Completes a break set by a double space on the previous character: the
                    // second space ends the row and stringIndex moves on.
                    if (interruptLine)
                    {
                        sb.Remove(0, sb.Length);
                        lineWidth = 0f;
                        stringIndex++;

                        interruptLine = false;
                    }


                    // The wrap check is made only at a single space, after that space and the word
                    // before it were added, so a row may exceed 920 px by one word.
                    if (text[index] == ' ' && text[index + 1] != ' ')
                    {
                        if (lineWidth > maxLineWidth)
                        {
                            /// Resetting the StringBuilder
                            sb.Remove(0, sb.Length);
                            lineWidth = 0f;
                            stringIndex++;
                        }
                    }

                    else if (text[index] == ' ' && text[index + 1] == ' ')
                    {
                        interruptLine = true;
                    }

                    index++;
                }
            }

            // Rows are drawn 60 px apart starting at y 128, in the base font and then the overlay
            // font at half opacity.
            for (int i = 0; i <= stringIndex; i++)
            {
                spriteBatch.DrawString(fontSmall, rows[i], new Vector2(128, 128 + i * 60), Color.White);
                spriteBatch.DrawString(fontSmallOverlay, rows[i], new Vector2(128, 128 + i * 60), Color.White * 0.5f);
            }
            
            string prompt = "Press Start to Continue";

            Vector2 textSize = fontSpecial.MeasureString(prompt);
            // The prompt is centered horizontally at y 560 and fades with Alpha.
            spriteBatch.DrawString(fontSpecial, prompt, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - textSize.X / 2, 560), Color.White * Alpha);
            spriteBatch.DrawString(fontSpecialOverlay, prompt, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - textSize.X / 2, 560), Color.White * 0.5f * Alpha);

            spriteBatch.End();


        }
        #endregion
    }
}
