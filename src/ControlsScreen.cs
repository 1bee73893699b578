/*
 * Shows a two-page help screen that the player flips between with Y: one page maps controller
 * buttons to actions, the other explains scoring, pickups and hazards, and B returns to the main
 * menu. LoadContent loads every texture through a private ContentManager and places the animation
 * strips at fixed screen coordinates, and UnloadContent releases them all at once. Each Update
 * moves a pulsing alpha between 0.3 and 1.0 that dims the background, then advances only the
 * animations on the page that showControls selects. Draw reads the same flag inside one
 * SpriteBatch Begin/End pair, drawing the shared bottom prompts and then either the controls
 * layout or the objectives layout.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Shows the player the game controls.
    /// </summary>
    public class ControlsScreen : GameScreen
    {
        // The controls screen's content manager
        private ContentManager content;

        // The controls screen's background texture
        private Texture2D background;

        // The button textures
        private Texture2D buttonsA;
        /// <summary>
        /// The B, Y, X, right trigger and left thumbstick icons appear only on the controls page,
        /// except Y and B, which are also drawn as the page-switch and back prompts on both pages.
        /// </summary>
        private Texture2D buttonsB;
        private Texture2D buttonsY;
        private Texture2D buttonsX;
        private Texture2D buttonsRTrigger;
        private Texture2D buttonsLThumb;

        // Objective bitmaps
        private Texture2D multiplier;
        /// <summary>
        /// Hazard textures for the objectives page: the two lethal ones sit beside "Kills player"
        /// and the two harmful ones beside "Harms player".
        /// </summary>
        private Texture2D lethal1;
        private Texture2D lethal2;
        private Texture2D harmful1;
        private Texture2D harmful2;

        // EMP bomb animation
        private AnimationStrip EMP;
        // freeze bomb animation
        private AnimationStrip Freeze;
        // shield animation
        private AnimationStrip Shield;
        // coin animation
        private AnimationStrip Coin;
        // flyer animation
        private AnimationStrip Flyer;
        // EMP bomb objective animation
        private AnimationStrip EMPObjective;
        // Freeze bomb objective animation
        private AnimationStrip FreezeObjective;
        

        // Holds the screen's alpha
        float alpha;
        /// <summary>
        /// Setting Alpha always clamps to 0.3 through 1.0, so the background never fades out fully;
        /// the constructor writes the field directly, which skips the clamp.
        /// </summary>
        public float Alpha
        {
            get { return alpha; }
            set
            {
                // Update relies on this clamp landing exactly on 0.3f or 1.0f, because that exact
                // value is what its equality test detects to reverse the fade.
                alpha = MathHelper.Clamp(value, 0.3f, 1.0f);
            }
        }
        /// <summary>
        /// Signed fade rate in alpha per second: while positive, Update lowers Alpha (fading out),
        /// and while negative it raises it (fading in).
        /// </summary>
        float fadeIncrement;
        /// <summary>
        /// True shows the controls page and false shows the objectives page; Update, Draw and the Y
        /// press all read or flip this one flag.
        /// </summary>
        bool showControls;



        /// <summary>
        /// Creates a new controls screen instance
        /// </summary>
        public ControlsScreen()
        {
            // Set the transition time
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
            // Starting at full opacity with a positive rate makes the first pulse a fade out.
            alpha = 1f;
            fadeIncrement = 0.3f;
        }

        /// <summary>
        /// Load the screen's content
        /// </summary>
        public override void LoadContent()
        {
            // The manager is created only on the first load, so loading again reuses it instead of
            // creating a second one.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Load the controls screen background
            background = content.Load<Texture2D>("Textures\\RedPulse");

            // Load the controls screen buttons
            buttonsA = content.Load<Texture2D>(
                "Textures\\Buttons\\xboxControllerButtonA");
            buttonsB = content.Load<Texture2D>(
                "Textures\\Buttons\\xboxControllerButtonB");
            buttonsX = content.Load<Texture2D>(
                "Textures\\Buttons\\xboxControllerButtonX");
            buttonsY = content.Load<Texture2D>(
                "Textures\\Buttons\\xboxControllerButtonY");
            buttonsRTrigger = content.Load<Texture2D>(
                "Textures\\Buttons\\xboxControllerRightTrigger");
            buttonsLThumb = content.Load<Texture2D>(
                "Textures\\Buttons\\xboxControllerLeftThumbstick");

            // Load the EMP bomb animation strip
            EMP = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\SmartBombSprite"), 48, "bomb");

            // Load the freeze bomb animation strip
            Freeze = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\FreezeBombSprite"), 48, "freeze");

            // Load the EMP bomb animation strip
            EMPObjective = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\SmartBombSprite"), 48, "bomb");

            // Load the freeze bomb animation strip
            FreezeObjective = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\FreezeBombSprite"), 48, "freeze");

            // Load theshield animation strip
            Shield = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\Shield"), 96, "shield");

            // Load the coin animation strip
            Coin = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\Coin"), 48, "coin");

            // Load the flyer animation strip
            Flyer = new AnimationStrip(content.Load<Texture2D>
                ("Textures\\Enemies\\Flyer"), 48, "idle");

            // Load the multiplier
            multiplier = content.Load<Texture2D>("Textures\\HUD\\Multiplier");

            // Load hazard bitmaps
            lethal1 = content.Load<Texture2D>("Textures\\Spike");
            // Lethal and harmful hazards each have two textures, drawn side by side 70 pixels
            // apart on the objectives page.
            lethal2 = content.Load<Texture2D>("Textures\\Spike2");
            harmful1 = content.Load<Texture2D>("Textures\\Harmful1");
            harmful2 = content.Load<Texture2D>("Textures\\Harmful2");

            // Set the location of the EMP bomb
            EMP.location = new Vector2(800, 340);

            // Set the location of the Freeze bomb
            Freeze.location = new Vector2(940, 430);

            // Set the location of the EMP bomb
            EMPObjective.location = new Vector2(150, 300);

            // Set the location of the Freeze bomb
            FreezeObjective.location = new Vector2(150, 360);

            // Set the location of the flyer
            Flyer.location = new Vector2(370, 130);
            // Only the flyer has its frame length overridden here; every other strip keeps the
            // value AnimationStrip gives it.
            Flyer.FrameLength = 0.1f;
            // Set the location of the coin
            Coin.location = new Vector2(340, 190);

            // Set the location of the shield
            Shield.location = new Vector2(605, 230);



            // Every load starts on the controls page, whatever page was showing when the screen
            // was last used.
            showControls = true;



            // The base screen's loading runs after this screen's own assets and positions are in
            // place.
            base.LoadContent();
        }

        public override void UnloadContent()
        {
            // Unloading the manager releases every texture loaded above, including the ones owned
            // by the animation strips, so none of them may be drawn afterwards.
            content.Unload();
        }

        /// <summary>
        /// Handle input
        /// </summary>
        public override void HandleInput()
        {
            // check if b is pressed
            if (InputManager.IsNewButtonPress(Buttons.B))
            {
                // Music is stopped before this screen exits and the main menu is added, so the
                // menu starts without this screen's track still playing.
                SoundManager.StopMusic();
                ExitScreen();
                this.ScreenManager.AddScreen(new MainMenuScreen());
            }

            if(InputManager.IsNewButtonPress(Buttons.Y))
            {
                // Flipping the flag switches the page, and with it which animations Update
                // advances and which layout Draw renders.
                showControls = !showControls;

            
            }


        }

        /// <summary>
        /// Update the controls screen 
        /// </summary>
        /// <param name="gameTime">game time</param>
        /// <param name="otherScreenHasFocus">can other screen update?</param>
        /// <param name="coveredByOtherScreen">covered by other screen?</param>
        public override void Update(GameTime gameTime,
            bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // get the elpased time
            float time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // have the alpha continuously fade in and out
            Alpha -= time * fadeIncrement;
            // Clamping lands Alpha exactly on a bound, so the test catches it. For example, at 60
            // frames per second Alpha drops about 0.005 per frame and takes roughly 0.7 / 0.3 ≈
            // 2.3 seconds to go from 1.0 to 0.3, where the rate flips and the fade-in starts.
            if (Alpha == 0.3f || Alpha == 1.0f)
            {
                // Negating the rate reverses direction, and this turns the one-way fade into a
                // continuous pulse.
                fadeIncrement *= -1.0f;

            }

            // Only the strips on the visible page are advanced, so the hidden page's animations
            // stay on their last frame until the player switches back.
            if (showControls)
            {
                // update the bombs in the control screen
                EMP.Update(gameTime);
                Freeze.Update(gameTime);
            }
            else
            {
                // update the objectives
                this.Flyer.Update(gameTime);
                this.Coin.Update(gameTime);
                this.Shield.Update(gameTime);
                // The objective bombs are separate strips from EMP and Freeze, so each page keeps
                // its own frame and position even though both use the same textures.
                EMPObjective.Update(gameTime);
                FreezeObjective.Update(gameTime);
            }

            // The base screen update runs after this screen's own fade and animations have
            // advanced.
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draw the controls screen
        /// </summary>
        /// <param name="gameTime">game time</param>
        public override void Draw(GameTime gameTime)
        {
            // get the sprite batch, font, and overlay
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            // Each text line is drawn twice, first with the plain font and then with its overlay
            // font at reduced opacity at the same position, to layer the two looks.
            SpriteFont font = ScreenManager.Font;
            SpriteFont fontSmall = ScreenManager.FontSmall;
            SpriteFont fontOverlay = ScreenManager.FontOverlay;
            SpriteFont fontSmallOverlay = ScreenManager.FontSmallOverlay;

            // draw the background
            spriteBatch.Begin();
            // Multiplying the tint by Alpha scales every color channel, so the background dims and
            // brightens with the pulse while the rest of the screen stays at full color.
            spriteBatch.Draw(background, new Rectangle(0, 0, background.Width,
                background.Height), Color.White*Alpha);

            // strings to draw and measure
            string text = "";

            // draw the buttons and corresponding text
            spriteBatch.Draw(buttonsY, new Vector2(150, 600), null,
                Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);

            // The B icon and its "Back" label are drawn on both pages because B returns to the
            // main menu from either one.
            spriteBatch.Draw(buttonsB, new Vector2(840, 600), null,
                Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);
            spriteBatch.DrawString(font, "Back", new Vector2(920, 600), Color.White);
            // The initial value is always replaced, because the label names whichever page the Y
            // button will switch to.
            string nextPage = " ";
            if (showControls)
                nextPage = "Objectives";
            else
                nextPage = "Controls";
            // The label is drawn at x 230, to the right of the Y icon drawn at x 150 above, on
            // both pages.
            spriteBatch.DrawString(font, nextPage, new Vector2(230, 600), Color.White);
            // draw them buttons
            if (showControls == true)
            #region Controls Screen
            {
                // draw the title

                text = "Gameplay Controls";
                // The width is measured to center the title. For example, with a 1280-pixel
                // viewport and a 400-pixel title, X = 640 - 200 = 440.
                Vector2 stringSize = font.MeasureString(text);
                spriteBatch.DrawString(font, text,
                    new Vector2(
                        ScreenManager.GraphicsDevice.Viewport.Width / 2 -
                        stringSize.X / 2, 70), Color.White);

                // The overlay copy reuses the width measured with the plain font, so both copies
                // share the same centered position.
                spriteBatch.DrawString(fontOverlay, text,
                    new Vector2(
                        ScreenManager.GraphicsDevice.Viewport.Width / 2 -
                        stringSize.X / 2, 70), Color.White*0.7f);


                // draw the controls buttons
                spriteBatch.Draw(buttonsA, new Vector2(360, 180), null,
                    Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);

                // The thumbstick and trigger icons are drawn at 0.5 scale instead of 0.8, which
                // keeps them in line with the smaller button icons.
                spriteBatch.Draw(buttonsLThumb, new Vector2(360, 250), null,
                    Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 1);

                spriteBatch.Draw(buttonsY, new Vector2(360, 340), null,
                    Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);

                spriteBatch.Draw(buttonsX, new Vector2(360, 420), null,
                    Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1);

                spriteBatch.Draw(buttonsRTrigger, new Vector2(370, 500), null,
                    Color.White, 0, Vector2.Zero, 0.5f, SpriteEffects.None, 1);

                // draw thebombs
                EMP.Draw(spriteBatch);

                // These bomb strips were placed at (800, 340) and (940, 430) in LoadContent.
                Freeze.Draw(spriteBatch);


                // draw the text for each button
                spriteBatch.DrawString(font, "       jump",
                    new Vector2(360, 180), Color.White);
                // The leading spaces push each label to the right of its icon, which is drawn at
                // the same position.
                spriteBatch.DrawString(fontOverlay, "       jump",
                    new Vector2(360, 180), Color.White*0.7f);

                // This label is drawn at y 260, lower than its thumbstick icon at y 250.
                spriteBatch.DrawString(font, "       aim and shoot",
                    new Vector2(360, 260), Color.White);
                spriteBatch.DrawString(fontOverlay, "       aim and shoot",
                    new Vector2(360, 260), Color.White*0.7f);

                spriteBatch.DrawString(font, "       detonate EMP",
                    new Vector2(360, 340), Color.White);
                spriteBatch.DrawString(fontOverlay, "       detonate EMP",
                    new Vector2(360, 340), Color.White*0.7f);

                spriteBatch.DrawString(font, "       detonate freeze bomb",
                    new Vector2(360, 420), Color.White);
                spriteBatch.DrawString(fontOverlay, 
                    "       detonate freeze bomb", new Vector2(360, 420), Color.White*0.7f);

                spriteBatch.DrawString(font, "       activate shield",
                    new Vector2(360, 500), Color.White);
                spriteBatch.DrawString(fontOverlay, "       activate shield",
                    new Vector2(360, 500), Color.White*0.7f);



            }
            #endregion
            else
            #region Control Objectives
            {

                // draw the title
                text = "Game Objectives";
                Vector2 stringSize = font.MeasureString(text);
                spriteBatch.DrawString(font, text,
                    new Vector2(
                        ScreenManager.GraphicsDevice.Viewport.Width / 2 -
                        stringSize.X / 2, 70), Color.White);

                spriteBatch.DrawString(fontOverlay, text,
                    new Vector2(
                        ScreenManager.GraphicsDevice.Viewport.Width / 2 -
                        stringSize.X / 2, 70), Color.White*0.7f);


                // draw each objective and their string
                spriteBatch.DrawString(font, "Shoot enemies       " +
                    "+100      multiplier", new Vector2(150, 140), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                // The plain and overlay strings must match exactly, including the runs of spaces,
                // or the two layers would not line up. The gaps in the text leave room for sprites
                // such as the multiplier icon drawn next.
                spriteBatch.DrawString(fontOverlay, "Shoot enemies       " +
                    "+100      multiplier", new Vector2(150, 140), Color.White*0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                // The multiplier icon is placed inside the space gap of the text above.
                spriteBatch.Draw(multiplier, new Vector2(500, 130), null, 
                    Color.White);

                // The space gap leaves room for the coin animation, which was placed at (340, 190)
                // in LoadContent.
                spriteBatch.DrawString(font, "Gather coins       " +
                    "+2000", new Vector2(150, 200), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                spriteBatch.DrawString(fontOverlay, "Gather coins       " +
                    "+2000", new Vector2(150, 200), Color.White*0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);
                
                
                // The long space gap leaves room for the shield animation, placed at (605, 230).
                // The overlay string is split at a different point, but joins into the same text.
                spriteBatch.DrawString(font, "Block enemy bullets with shield " +
                    "            but don't overheat", new Vector2(150, 250), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                spriteBatch.DrawString(fontOverlay, "Block enemy bullets with " +
                    "shield             but don't overheat", new Vector2(150, 250), Color.White*0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                // The text starts at x 220 to the right of the EMP objective bomb at (150, 300),
                // and the freeze text below sits the same way beside its bomb at (150, 360).
                spriteBatch.DrawString(font, "Blows up all enemies on screen", 
                    new Vector2(220, 310), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                spriteBatch.DrawString(fontOverlay, "Blows up all enemies on screen",
                    new Vector2(220, 310), Color.White * 0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);
                
                spriteBatch.DrawString(font, "Freezes all enemies on screen for 5 seconds", 
                    new Vector2(220, 370), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                spriteBatch.DrawString(fontOverlay, 
                    "Freezes all enemies on screen for 5 seconds",
                    new Vector2(220, 370), Color.White * 0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                // The hazard labels start at x 300, past both hazard textures drawn at x 150 and
                // 220 on the same rows.
                spriteBatch.DrawString(font, "Kills player",
                    new Vector2(300, 430), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                spriteBatch.DrawString(fontOverlay, "Kills player",
                    new Vector2(300, 430), Color.White * 0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);
    
                spriteBatch.DrawString(font, "Harms player",
                    new Vector2(300, 490), Color.White, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                spriteBatch.DrawString(fontOverlay, "Harms player",
                    new Vector2(300, 490), Color.White * 0.6f, 0,
                    Vector2.Zero, 0.7f, SpriteEffects.None, 1);

                // Without a scale argument these textures draw at their natural size, unlike the
                // text on this page, which is scaled by 0.7.
                spriteBatch.Draw(lethal1, new Vector2(150, 430), null,
                    Color.White);
                spriteBatch.Draw(lethal2, new Vector2(220, 430), null,
                    Color.White);

                spriteBatch.Draw(harmful1, new Vector2(150, 490), null,
                    Color.White);
                spriteBatch.Draw(harmful2, new Vector2(220, 490), null,
                    Color.White);

                // draw the bombs
                EMPObjective.Draw(spriteBatch);
                // The animated sprites are drawn last, so with Begin's default deferred order they
                // appear on top of the text around them.
                FreezeObjective.Draw(spriteBatch);

                // draw the flyer, coin, and shield
                this.Flyer.Draw(spriteBatch);
                this.Coin.Draw(spriteBatch);
                this.Shield.Draw(spriteBatch);




            }
            #endregion

            // Every draw call in this method falls between the one Begin and this End, and the
            // base draw runs only after the batch is closed.
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
