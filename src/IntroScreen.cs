/*
 * A title intro screen that types a fixed briefing text onto the screen one character at a time,
 * over a background and a "Press Start" prompt that both pulse in brightness. Update drives the
 * pulse and plays a keyboard sound each time the pulse reverses. Draw both advances the typing and
 * renders it, so the text only moves on while the screen is being drawn. HandleInput waits for
 * Start on any of the four gamepads, records which pad pressed it for the high score manager, and
 * loads the main menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using System;

namespace Red_Ring_Of_Death
{
    public class IntroScreen : GameScreen
    {
        #region Getter Setter
        ContentManager content;

        private Texture2D background;

        /// <summary>
        /// Seconds between typed characters. Draw adds at most one character per call, so at 60
        /// frames per second a character appears about every third or fourth frame.
        /// </summary>
        float timeDelay;
        float timer;

        /// <summary>
        /// Pixel width of the row being typed, compared against maxLineWidth to decide where to
        /// wrap.
        /// </summary>
        float lineWidth;
        float maxLineWidth;

        /// <summary>
        /// Position in text of the next character to type.
        /// </summary>
        int index;
        System.Text.StringBuilder sb;

        string text;
        /// <summary>
        /// Five display rows; stringIndex selects the row currently being filled.
        /// </summary>
        string[] rows;

        int stringIndex;

        /// <summary>
        /// Set when a double space is found, so the row breaks right after the second space is
        /// added.
        /// </summary>
        bool interruptLine;

        /// <summary>
        /// Change in Alpha per second; its sign flips at each end of the 0.3 to 1.0 range.
        /// </summary>
        float fadeIncrement;

        /// <summary>
        /// Static so other screens can read which pad started the game.
        /// </summary>
        public static PlayerIndex playerIndex;
        float alpha;
        public float Alpha
        {
            get { return alpha; }
            set
            {
                // The clamp lands exactly on 0.3 or 1.0, which lets Update detect the ends with
                // ==.
                alpha = MathHelper.Clamp(value, 0.3f, 1.0f);
            }
        }
        #endregion


        #region Constructor

        public IntroScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.2);

            timeDelay = 0.05f;
            timer = 0f;

            lineWidth = 0f;
            maxLineWidth = 920f;

            index = 0;
            stringIndex = 0;
            interruptLine = false;

            rows = new string[] { "", "", "", "", "" };

            sb = new System.Text.StringBuilder("");

            text = "SYSTEM FAULT DETECTED!  Prevent the game console from crashing. Pilot the Binary Utility Device to the CPU before a Red Ring of Death occurs. Beware user inputs and bugs in the software. Hurry B.U.D, there is no time to stop!";

            alpha = 1f;
            fadeIncrement = 0.3f;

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


        #region HandleInput
        public override void HandleInput()
        {
            /// Go to next Screen
            playerIndex = PlayerIndex.One;
            // Pads are checked in order from One to Four. The first one pressing Start wins, and
            // the return stops the scan.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed)
                {
                    SoundManager.StopMusic();
                    playerIndex = i;
                    // The high score manager is tied to the pad that pressed Start.
                    ScreenManager.highscoreManager.Initialize(playerIndex);

                    LoadingScreen.Load(ScreenManager, true, new MainMenuScreen());
                    return;
                }
            }
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Starting from 1.0 at 0.3 per second, Alpha reaches the 0.3 floor after about 2.3 s,
            // then rises back over another 2.3 s.
            Alpha -= (elapsedTime * fadeIncrement);

            if (Alpha == 0.3f || Alpha == 1.0f)
            {
                fadeIncrement *= -1f;

                // The keyboard cue plays at a reversal only while text is still being typed.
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


                // The timer is reset to 0 instead of keeping the leftover time, so any excess
                // beyond timeDelay is dropped.
                if (timer > timeDelay)
                {
                    sb.Append(text[index]);
                    timer = 0;

                    Vector2 letterSize = fontSmall.MeasureString(text[index].ToString());

                    lineWidth += letterSize.X;

                    // The row is rewritten with the whole builder on every character, so it shows
                    // the partial line as it grows.
                    rows[stringIndex] = sb.ToString();

                    // Completes a break asked for on the previous character. For "DETECTED!
                    // Prevent", the first space sets interruptLine, the second space is added to
                    // row 0, and "Prevent" starts row 1.
                    if (interruptLine)
                    {
                        sb.Remove(0, sb.Length);
                        lineWidth = 0f;
                        stringIndex++;

                        interruptLine = false;
                    }


                    // Wrapping happens only at a single space, after it is added, so a row can run
                    // past 920 px by its last word before it breaks.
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

            // Every row up to the current one is drawn, 60 px apart starting at y 128: first in
            // the base font, then in the overlay font at half opacity.
            for (int i = 0; i <= stringIndex; i++)
            {
                spriteBatch.DrawString(fontSmall, rows[i], new Vector2(128, 128 + i * 60), Color.White);
                spriteBatch.DrawString(fontSmallOverlay, rows[i], new Vector2(128, 128 + i * 60), Color.White * 0.5f);
            }

            string prompt = "Press Start";

            Vector2 textSize = fontSpecial.MeasureString(prompt);
            // The prompt is centered horizontally at y 560 and pulses with Alpha.
            spriteBatch.DrawString(fontSpecial, prompt, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - textSize.X / 2, 560), Color.White * Alpha);
            spriteBatch.DrawString(fontSpecialOverlay, prompt, new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - textSize.X / 2, 560), Color.White * 0.5f * Alpha);

            spriteBatch.End();


        }
        #endregion
    }
}
