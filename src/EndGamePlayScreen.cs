/*
 * Shows the score sheet after a level is completed and then moves the player on. The constructor
 * works out both bonuses once and adds them to LevelManager.Score and RunningScore. It then turns
 * each full 25000 of RunningScore into an extra life, so every figure is final before anything is
 * drawn. Draw slides the box in and, once the transition ends, sets fadeStats, which Update reads
 * to fade the figures in and pulse the glow. Pressing A while active opens a StoryScreen or
 * advances CurrentLevel and loads a new GameplayScreen.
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
    public class EndGamePlayScreen : GameScreen
    {
        #region Fields
        ContentManager content;

        Texture2D background;
        Texture2D scoreBoxFX;
        Texture2D scoreBox;
        Texture2D buttonA;

        /// <summary>
        /// Set by Draw once the transition-on has ended; Update fades the text and pulses the glow
        /// only while this is true.
        /// </summary>
        bool fadeStats;
        float alpha;
        float glowAlpha;
        /// <summary>
        /// LevelManager.Score as it was before this screen added its bonuses, captured so the sheet
        /// can show the score both before and after.
        /// </summary>
        int oldScore;
        int multiplierBonus;
        int skillBonus;
        float remainingHealth;
        int extraLives;

        /// <summary>
        /// Rate of the glow pulse in alpha per second; a positive value dims the glow, and Update
        /// flips the sign at each end of the pulse.
        /// </summary>
        float fadeIncrement;
        #endregion

        #region Properties
        public float Alpha
        {
            get { return alpha; }
            set
            {
                alpha = MathHelper.Clamp(value, 0, 1f);
            }
        }

        public float GlowAlpha
        {
            get { return glowAlpha; }
            set
            {
                // The lower bound of 0.3 keeps the glow from vanishing. Clamping lands exactly on
                // 0.3 or 1, which is what lets Update find the turning points with ==.
                glowAlpha = MathHelper.Clamp(value, 0.3f, 1f);
            }
        }
        #endregion

        #region Constructor
        public EndGamePlayScreen(float health)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1f);
            TransitionOffTime = TimeSpan.FromSeconds(0f);

            alpha = 0;
            glowAlpha = 1.0f;
            fadeStats = false;

            oldScore = LevelManager.Score;
            multiplierBonus = 0;
            skillBonus = 0;

            remainingHealth = health;

            extraLives = 0;

            fadeIncrement = 0.2f;

            // Order matters: the score update needs both bonuses, and extra lives can only be
            // counted after RunningScore has received them.
            CalculateMultiplierBonus();
            CalculateSkillBonus();
            CalculateNewScore();
            CalculateExtraLives();
        }
        #endregion
            
        #region Methods
        private void CalculateMultiplierBonus()
        {
            // Each multiplier step above 10 is worth 50 points; a biggest multiplier of 14 gives
            // (14 - 10) * 50 = 200.
            multiplierBonus = (LevelManager.BiggestMultiplier - 10) * 50;
        }

        private void CalculateNewScore()
        {
            LevelManager.Score += multiplierBonus + skillBonus;
            // RunningScore gets the same bonus so it keeps counting toward the next 25000-point
            // extra life.
            LevelManager.RunningScore += multiplierBonus + skillBonus;
        }

        private void CalculateSkillBonus()
        {
            // The health part is truncated after scaling: 75.5 health and 2 lives give 1510 + 80 =
            // 1590. Lives won afterwards in CalculateExtraLives are not counted.
            skillBonus = (int)(remainingHealth * 20) + (LevelManager.CurrentLives * 40);
        }

        private void CalculateExtraLives()
        {
            // Each whole 25000 in RunningScore becomes a life and only the remainder is kept;
            // 52000 gives two lives and leaves 2000.
            while (LevelManager.RunningScore >= 25000)
            {
                LevelManager.RunningScore -= 25000;
                extraLives++;
                LevelManager.CurrentLives++;
            }
        }
        #endregion

        #region Load Content
        public override void LoadContent()
        {
            // The screen keeps its own ContentManager, created once, so UnloadContent can release
            // these textures together with the screen.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            background = content.Load<Texture2D>("Textures\\ScoreSheetBG");
            scoreBoxFX = content.Load<Texture2D>("Textures\\ScoreSheetFX");
            scoreBox = content.Load<Texture2D>("Textures\\BlackBox");
            buttonA = content.Load<Texture2D>("Textures\\Buttons\\xboxControllerButtonA");

            SoundManager.PlayMusic("Menu");
        }

        public override void UnloadContent()
        {
            content.Unload();
        }
        #endregion

        #region Inputs
        public override void HandleInput()
        {
            // Input is ignored during transitions, so A does nothing while the sheet is still
            // sliding in.
            if (ScreenState == ScreenState.Active)
            {
                if (InputManager.IsNewButtonPress(Buttons.A))
                {
                    // After these levels a StoryScreen is shown and CurrentLevel is left
                    // unchanged; after any other level the next level is loaded at once with the
                    // checkpoint cleared.
                    if (LevelManager.CurrentLevel == 3 ||
                        LevelManager.CurrentLevel == 6 ||
                        LevelManager.CurrentLevel == 9 ||
                        LevelManager.CurrentLevel == 10 ||
                        LevelManager.CurrentLevel == 13 ||
                        LevelManager.CurrentLevel == 14 ||
                        LevelManager.CurrentLevel == 15)
                    {
                        SoundManager.StopMusic();
                        ExitScreen();
                        ScreenManager.AddScreen(new StoryScreen());
                    }
                    else
                    {
                        SoundManager.StopMusic();
                        LevelManager.CurrentLevel++;
                        LevelManager.CheckpointReached = false;
                        LoadingScreen.Load(ScreenManager, true,
                            new GameplayScreen(false));
                    }
                }
            }
        }
        #endregion

        #region Update and Draw

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (fadeStats == true)
            {
                // Text opacity rises 0.01 per update and the Alpha clamp stops it at 1, so the
                // text reaches full opacity after 100 updates.
                Alpha += 0.01f;

                // in order to have an animation independent from the update 
                // speed
                float timer = (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Scaling by elapsed seconds makes the glow drop from 1 to 0.3 in 3.5 seconds at
                // 0.2 per second; the sign flip then makes it climb back.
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
            // While transitioning on, the box is raised by TransitionPosition × 800 pixels, so 0.5
            // puts it 400 pixels above centre. In any other state it is centred and the stat fade
            // is switched on.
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

            // The glow texture is offset 25 pixels up and left so that it frames the box. It is
            // drawn before the box, behind it, and only once the stats are fading.
            if (fadeStats == true)
                spriteBatch.Draw(scoreBoxFX, new Vector2(scoreBoxLocation.X - 25, scoreBoxLocation.Y - 25), Color.White * GlowAlpha);
            spriteBatch.Draw(scoreBox, scoreBoxLocation,
                    new Color(TransitionAlpha, TransitionAlpha, TransitionAlpha));

            // Old score
            Vector2 measurement = font.MeasureString(oldScore.ToString());

            spriteBatch.DrawString(font, "Old Score",
                new Vector2(420, 200), Color.White * Alpha);
            // Using the measured width as the origin right-aligns each number so it ends at x =
            // 820, while labels start at x = 420; rows are 60 pixels apart.
            spriteBatch.DrawString(font, oldScore.ToString(),
                    new Vector2(820, 200), Color.White * Alpha, 0, new Vector2(measurement.X, 0), 1.0f, SpriteEffects.None, 1f);

            // Multiplier bonus
            measurement = font.MeasureString(multiplierBonus.ToString());
            
            spriteBatch.DrawString(font, "Multiplier Bonus",
                new Vector2(420, 260), Color.White * Alpha);
            spriteBatch.DrawString(font, multiplierBonus.ToString(),
                    new Vector2(820, 260), Color.White * Alpha, 0, new Vector2(measurement.X, 0), 1.0f, SpriteEffects.None, 1f);

            // Skill bonus
            measurement = font.MeasureString(skillBonus.ToString());
            
            spriteBatch.DrawString(font, skillBonus.ToString(),
                    new Vector2(820, 320), Color.White * Alpha, 0, new Vector2(measurement.X, 0), 1.0f, SpriteEffects.None, 1f);
            spriteBatch.DrawString(font, "Skill Bonus",
                    new Vector2(420, 320), Color.White * Alpha);

            // Combined score
            measurement = font.MeasureString(LevelManager.Score.ToString());

            spriteBatch.DrawString(font, "New Score",
                new Vector2(420, 380), Color.White * Alpha);
            spriteBatch.DrawString(font, LevelManager.Score.ToString(),
                    new Vector2(820, 380), Color.White * Alpha, 0, new Vector2(measurement.X, 0), 1.0f, SpriteEffects.None, 1f);
            
            // Extra lives
            measurement = font.MeasureString(extraLives.ToString());

            spriteBatch.DrawString(font, "Extra Lives",
                new Vector2(420, 440), Color.White * Alpha);
            spriteBatch.DrawString(font, extraLives.ToString(),
                    new Vector2(820, 440), Color.White * Alpha, 0, new Vector2(measurement.X, 0), 1.0f, SpriteEffects.None, 1f);

            // Player prompts
            spriteBatch.Draw(buttonA, new Vector2(566, 620), null, Color.White, 0, Vector2.Zero, 0.7f, SpriteEffects.None, 1f);
            // The run of spaces leaves room for the A button image drawn just before at (566,
            // 620), scaled to 0.7. The prompt is centred and ignores Alpha.
            spriteBatch.DrawString(font, "Press      to continue",
               new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - font.MeasureString("Press      to continue").X / 2, 620), Color.White);

            spriteBatch.End();
        }
        #endregion
    }
}
