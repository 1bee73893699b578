#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
#endregion

namespace Red_Ring_Of_Death
{
    #region Menu Screen
    /// <summary>
    /// Base class for screens that contain a menu of options. The user can
    /// move up and down to select an entry, or cancel to back out of the screen.
    /// </summary>
    internal abstract class MenuScreen : GameScreen
    {
        #region variables

        private string menuTitle;
        protected ContentManager content;

        Texture2D cursor;
        Texture2D cursorFX;
        
        float fadeIncrement;
        float alpha;

        public float Alpha
        {
            get { return alpha; }
            // Keeps the cursor glow between 30% and full opacity. Update relies on the clamp
            // snapping the value to exactly 0.3 or 1 to detect the turn point.
            set { alpha = MathHelper.Clamp(value, 0.3f, 1); }
        }

        private List<MenuEntry> menuEntries = new List<MenuEntry>();
        protected int selectedEntry = 0;

        /// <summary>
        /// Gets the list of menu entries, so derived classes can add
        /// or change the menu contents.
        /// </summary>
        protected IList<MenuEntry> MenuEntries
        {
            get { return menuEntries; }
        }
        
        #endregion

        #region init

        /// <summary>
        /// Constructor.
        /// </summary>
        public MenuScreen(string menuTitle)
        {
            this.menuTitle = menuTitle;

            TransitionOnTime = TimeSpan.FromSeconds(0.8);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            alpha = 1;
            fadeIncrement = 0.3f;
        }

        /// <summary>
        /// Load graphics content for the screen.
        /// </summary>
        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            cursor = content.Load<Texture2D>("Textures\\Cursor");
            cursorFX = content.Load<Texture2D>("Textures\\CursorFX");
        }

        /// <summary>
        /// Unload graphics content used by the screen.
        /// </summary>
        public override void UnloadContent()
        {
            content.Unload();
        }
        #endregion

        #region Handle Input
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput()
        {
            // Move to the previous menu entry
            if (InputManager.IsNewButtonPress(Buttons.DPadUp) ||
                InputManager.IsNewKeyPress(Keys.Up))
            {
                selectedEntry--;

                // Wraps from the first entry to the last. With an empty list this sets -1, and a
                // later selection would then index out of range.
                if (selectedEntry < 0) selectedEntry = menuEntries.Count - 1;

                SoundManager.PlayCue("Menu Up Down");
            }

            // Move to the next menu entry
            if (InputManager.IsNewButtonPress(Buttons.DPadDown) ||
                InputManager.IsNewKeyPress(Keys.Down)) 
            {
                selectedEntry++;

                // Wraps from the last entry back to the first.
                if (selectedEntry >= menuEntries.Count) selectedEntry = 0;

                SoundManager.PlayCue("Menu Up Down");
            }

            // Accept or cancel the menu
            if (InputManager.IsNewButtonPress(Buttons.Start) ||
                InputManager.IsNewKeyPress(Keys.Enter))
            {
                // Selection is applied before the sound cue, so a handler that exits or replaces
                // this screen still gets its confirm sound.
                OnSelectEntry(selectedEntry);

                SoundManager.PlayCue("Menu Start");
            }
        }
        #endregion

        #region Menu Entry Handling
        /// <summary>
        /// Handler for when the user has chosen a menu entry.
        /// </summary>
        protected virtual void OnSelectEntry(int entryIndex)
        {
            // This uses selectedEntry rather than entryIndex. HandleInput always passes
            // selectedEntry, so the two agree for that caller.
            menuEntries[selectedEntry].OnSelectEntry();
        }

        protected virtual void PerformOptionLeft(int entryIndex)
        {
            menuEntries[selectedEntry].PerformOptionLeft();
        }

        protected virtual void PerformOptionRight(int entryIndex)
        {
            menuEntries[selectedEntry].PerformOptionRight();
        }

        /// <summary>
        /// Handler for when the user has cancelled the menu.
        /// </summary>
        protected virtual void OnCancel()
        {
            ExitScreen();
        }

        /// <summary>
        /// Helper overload makes it easy to use OnCancel as a MenuEntry event handler.
        /// </summary>
        protected void OnCancel(object sender, EventArgs e)
        {
            OnCancel();
        }
        #endregion
        
        #region Update and Draw
        /// <summary>
        /// Allows the screen the chance to update the list of menu entries. Useful
        /// if you have menu entries which are permanantly animating, or for
        /// input processing.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Update each nested MenuEntry object.
            for (int i = 0; i < menuEntries.Count; i++)
            {
                // Only an active screen shows a highlighted entry, so a menu covered by another
                // screen draws no selection.
                bool isSelected = IsActive && (i == selectedEntry);

                menuEntries[i].Update(this, isSelected, gameTime);
            }

            float inc = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // At 60 fps with fadeIncrement 0.3, alpha moves about 0.005 per frame, so a full sweep
            // from 1 down to 0.3 takes about 2.3 seconds.
            Alpha -= inc * fadeIncrement;

            // Clamping to 0.3 or 1 makes the value land exactly on a bound, so these exact float
            // compares are what reverse the fade direction. Without the clamp the compares would
            // almost never match and the pulse would stop at one end.
            if (Alpha == 0.3f || Alpha == 1f)
            {
                // Flipping the sign makes the same subtraction raise alpha on the way back up,
                // giving a repeating pulse between 0.3 and 1.
                fadeIncrement *= -1;
            }
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Positions are recomputed every frame before drawing, so the slide follows
            // TransitionPosition and the current viewport width.
            UpdateMenuEntryLocations();
            
            // make sure our entries are in the right place before we draw them
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            spriteBatch.Begin();

            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Draw(this, isSelected, gameTime);

                if (isSelected)
                {
                    // The cursor sits 70 pixels left of the entry text and 18 pixels above its
                    // top, to line up with the text baseline.
                    spriteBatch.Draw(cursor, new Vector2(menuEntries[i].Position.X - 70, menuEntries[i].Position.Y - 18), null, Color.White);
                    // This glow layer goes over the solid cursor, using the pulsing Alpha.
                    spriteBatch.Draw(cursorFX, new Vector2(menuEntries[i].Position.X - 70, menuEntries[i].Position.Y - 18), null, Color.White * Alpha);

                    // The right cursor is placed 20 pixels past the end of the measured text, so
                    // it tracks entries of any length.
                    Vector2 measuredSize = ScreenManager.Font.MeasureString(menuEntries[i].Text);
                    spriteBatch.Draw(cursor, new Vector2(menuEntries[i].Position.X + measuredSize.X + 20, menuEntries[i].Position.Y - 18), null, Color.White);
                    spriteBatch.Draw(cursorFX, new Vector2(menuEntries[i].Position.X + measuredSize.X + 20, menuEntries[i].Position.Y - 18), null, Color.White * Alpha);
                }
            }

            spriteBatch.End();
        }

        protected virtual void UpdateMenuEntryLocations()
        {
            // Make the menu slide into place during transitions, using a
            // power curve to make things look more interesting (this makes
            // the movement slow down as it nears the end).
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);

            // start at Y = 220; each X value is generated per entry
            Vector2 position = new Vector2(0f, 220f);

            // update each menu entry's location in turn
            for (int i = 0; i < menuEntries.Count; i++)
            {
                MenuEntry menuEntry = menuEntries[i];

                // each entry is to be centered horizontally
                position.X = ScreenManager.GraphicsDevice.Viewport.Width / 2 - menuEntry.GetWidth(this) / 2;

                // Entries slide in from the left and leave to the right, travelling twice as far
                // on exit.
                if (ScreenState == ScreenState.TransitionOn)
                    position.X -= transitionOffset * 256;
                else
                    position.X += transitionOffset * 512;

                // set entry's position
                menuEntry.Position = position;

                // move down for next entry the size of this entry
                position.Y += menuEntry.GetHeight(this);
            }
        }
        #endregion
    }
    #endregion

    #region Pause Menu
    /// <summary>
    /// The pause menu comes up over the top of the game,
    /// giving the player options to resume or quit.
    /// </summary>
    internal class PauseMenuScreen : MenuScreen
    {
        #region Loading & init
        public PauseMenuScreen()
            : base("Paused")
        {
            // Create our menu entries.
            MenuEntry resumeGameMenuEntry = new MenuEntry("Resume");
            MenuEntry menuGameMenuEntry = new MenuEntry("Menu");

            // Hook up menu event handlers.
            resumeGameMenuEntry.Selected += Cancel; // make resume act like the cancel
            // input (close screen) when resume is
            // selected
            menuGameMenuEntry.Selected += MenuGameMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(resumeGameMenuEntry);
            MenuEntries.Add(menuGameMenuEntry);
        }
        #endregion

        #region Handle eventhandlers
        /// <summary>
        /// Event handler for when the Menu menu entry is selected.
        /// </summary>
        void MenuGameMenuEntrySelected(object sender, EventArgs e)
        {
            // The false argument is passed through to LoadingScreen. The null entry comes before
            // the new main menu in the screen list.
            LoadingScreen.Load(ScreenManager, false, null, new MainMenuScreen());

            // Music is stopped after the load is requested, so the new main menu's LoadContent
            // starts its own track.
            SoundManager.StopMusic();
        }

        /// <summary>
        /// When our screen is cancelled, resume the music since we paused it
        /// when entering the pause screen.
        /// </summary>
        void Cancel()
        {
            // Music is resumed here as well as on exit, because the menu was entered with the
            // music paused.
            ExitScreen();
            SoundManager.ResumeMusic();
        }

        void Cancel(object sender, EventArgs e)
        {
            Cancel();
        }
        #endregion
    }
    #endregion

    #region Main Menu
    /// <summary>
    /// The main menu screen is the first thing displayed when the game starts.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        #region variables
        /// <summary>
        /// Starting the timer at the delay value makes the first burst spawn on the first update,
        /// not three seconds later.
        /// </summary>
        float particleTimer = 3f;
        float particleDelay = 3f;
        /// <summary>
        /// Because this list is static, it is shared by every MainMenuScreen. The constructor
        /// clears it so systems from an earlier menu are not updated or drawn again.
        /// </summary>
        static List<ParticleSystem> particles = new List<ParticleSystem>();

        Texture2D MenuBG;
        Texture2D MenuFX;
        Texture2D MenuTitle;
        Texture2D buttonsX;
        #endregion

        #region init
        public MainMenuScreen()
            : base("Main Menu")
        {
            // Hook up our signed out handler.
            SignedInGamer.SignedOut += SignedOut;

            // Create our menu entries.
            MenuEntry playGameMenuEntry = new MenuEntry("Play Game");
            MenuEntry highScoresMenuEntry = new MenuEntry("High Scores");
            MenuEntry optionsMenuEntry = new MenuEntry("Options");
            MenuEntry howToPlayMenuEntry = new MenuEntry("How To Play");
            MenuEntry creditsMenuEntry = new MenuEntry("Credits");
            MenuEntry exitMenuEntry = new MenuEntry("Exit");

            // Hook up menu event handlers.
            playGameMenuEntry.Selected += PlayGameMenuEntrySelected;
            highScoresMenuEntry.Selected += HighScoresMenuEntrySelected;
            optionsMenuEntry.Selected += OptionsMenuEntrySelected;
            howToPlayMenuEntry.Selected += HowToPlayMenuEntrySelected;
            creditsMenuEntry.Selected += CreditsMenuEntrySelected;
            exitMenuEntry.Selected += ExitMenuEntrySelected;

            // Add entries to the menu.
            MenuEntries.Add(playGameMenuEntry);
            MenuEntries.Add(highScoresMenuEntry);
            MenuEntries.Add(optionsMenuEntry);
            MenuEntries.Add(howToPlayMenuEntry);
            MenuEntries.Add(creditsMenuEntry);
            MenuEntries.Add(exitMenuEntry);

            // Each new main menu starts with no particle systems, because the list is shared
            // across instances.
            particles.Clear();
        }

        /// <summary>
        /// Loads graphics content for this screen into the menu's own ContentManager, which is
        /// unloaded when the screen is removed.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            MenuBG = content.Load<Texture2D>("Textures\\Menu");
            MenuFX = content.Load<Texture2D>("Textures\\MenuFX");
            buttonsX = content.Load<Texture2D>("Textures\\Buttons\\xboxControllerButtonX");
            MenuTitle = content.Load<Texture2D>("Textures\\TitleMenu");

            // Menu music starts when content loads, so every return to this screen restarts the
            // track.
            SoundManager.PlayMusic("Menu");
        }

        /// <summary>
        /// Unhooks the signed out handler, so a menu that has been removed no longer reacts.
        /// </summary>
        public override void UnloadContent()
        {
            SignedInGamer.SignedOut -= SignedOut;

            base.UnloadContent();
        }
        #endregion

        #region eventhandlers
        /// <summary>
        /// Event handler for when the Play Game menu entry is selected.
        /// </summary>
        void PlayGameMenuEntrySelected(object sender, EventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, new GameplayScreen(true));

            SoundManager.StopMusic();
        }

        /// <summary>
        /// Event handler for when the High Scores menu entry is selected.
        /// </summary>
        void HighScoresMenuEntrySelected(object sender, EventArgs e)
        {
            // The menu exits before the next screen is added.
            ExitScreen();

            ScreenManager.AddScreen(new HighScoreScreen());
        }

        /// <summary>
        /// Event handler for when the Options menu entry is selected.
        /// </summary>
        void OptionsMenuEntrySelected(object sender, EventArgs e)
        {
            ExitScreen();

            ScreenManager.AddScreen(new OptionsScreen());
        }

        /// <summary>
        /// Event handler for when the How To Play menu entry is selected.
        /// </summary>
        void HowToPlayMenuEntrySelected(object sender, EventArgs e)
        {
            ExitScreen();

            ScreenManager.AddScreen(new ControlsScreen());
        }

        /// <summary>
        /// Event handler for when the Credits menu entry is selected.
        /// </summary>
        void CreditsMenuEntrySelected(object sender, EventArgs e)
        {
            ExitScreen();

            ScreenManager.AddScreen(new CreditsScreen());
        }

        /// <summary>
        /// Event handler for when the Exit menu entry is selected.
        /// </summary>
        void ExitMenuEntrySelected(object sender, EventArgs e)
        {
            // Quitting goes through the high score manager.
            ScreenManager.highscoreManager.ExitGame();
        }

        /// <summary>
        /// Event handler for when the user is about to be signed out.
        /// </summary>
        void SignedOut(object sender, SignedOutEventArgs e)
        {
            // Only a sign-out by the controlling player sends the game back to the intro screen.
            if (e.Gamer.PlayerIndex == IntroScreen.playerIndex)
            {
                SoundManager.StopMusic();

                LoadingScreen.Load(ScreenManager, false, new IntroScreen());
            }
        }
        #endregion

        #region handle input
        /// <summary>
        /// Responds to user input, changing the selected entry and accepting
        /// or cancelling the menu.
        /// </summary>
        public override void HandleInput()
        {
            // The purchase prompt is handled only in trial mode, and ordinary menu input is still
            // processed afterwards.
            if (Guide.IsTrialMode)
            {
                if (InputManager.IsNewButtonPress(Buttons.X))
                {
                    // Any exception from the Guide or gamer services is swallowed, so a failed
                    // purchase prompt does not stop the menu.
                    try
                    {
                            SignedInGamer gamer = Gamer.SignedInGamers[IntroScreen.playerIndex];

                            // Do we have a profile?
                            if (gamer != null)
                            {
                                // Let's take them to the Marketplace to give us money :D
                                if (gamer.Privileges.AllowPurchaseContent)
                                {
                                    // Guide calls are made only when the Guide is not already on
                                    // screen.
                                    if (!Guide.IsVisible)
                                    {
                                        Guide.ShowMarketplace(IntroScreen.playerIndex);
                                    }
                                }
                                // If they're not allowed to purchase content, let's show them a sign in message.
                                else
                                {
                                    if (!Guide.IsVisible)
                                        Guide.ShowSignIn(1, false);
                                }
                            }
                            // If the player doesn't have a profile, we need them signed in with one.
                            else
                            {
                                if (!Guide.IsVisible)
                                    Guide.ShowSignIn(1, false);
                            }
                    }
                    catch
                    {
                    }
                }
            }

            base.HandleInput();
        }
        #endregion

        #region update and draw
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            particleTimer += dt;

            // Every 3 seconds this spawns four systems at the corners, each aimed outward and
            // toward the vertical middle.
            if (particleTimer > particleDelay)
            {
                particles.Add(new ParticleSystem(content, 1, new Vector2(180, 120), new Vector2(-20, 80),
                        10, 60, 5, 10, .6f, .8f, 2, 3, "RedRingParticleMenutest"));
                particles.Add(new ParticleSystem(content, 1, new Vector2(1100, 120), new Vector2(20, 80),
                        10, 60, 5, 10, .6f, .8f, 2, 3, "RedRingParticleMenutest"));
                particles.Add(new ParticleSystem(content, 1, new Vector2(180, 600), new Vector2(-20, -80),
                        10, 60, 5, 10, .6f, .8f, 2, 3, "RedRingParticleMenutest"));
                particles.Add(new ParticleSystem(content, 1, new Vector2(1100, 600), new Vector2(20, -80),
                        10, 60, 5, 10, .6f, .8f, 2, 3, "RedRingParticleMenutest"));

                // The timer resets to zero instead of subtracting the delay, so any overshoot is
                // dropped.
                particleTimer = 0;
            }

            // Systems are added but never removed here, so the list keeps growing while this menu
            // stays open.
            foreach (ParticleSystem particle in particles)
            {
                particle.Update(gameTime);
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        /// <summary>
        /// Draws the main menu background and title.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.FontSmall;
            SpriteFont fontOverlay = ScreenManager.FontSmallOverlay;

            spriteBatch.Begin();

            // The background, the glow layer and the title all fill the viewport. Only the glow
            // layer pulses with Alpha, and all three fade with the transition.
            spriteBatch.Draw(MenuBG, new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height), Color.White * TransitionAlpha);
            spriteBatch.Draw(MenuFX, new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height), Color.White * Alpha * TransitionAlpha);
            spriteBatch.Draw(MenuTitle, new Rectangle(0, 0, ScreenManager.GraphicsDevice.Viewport.Width, ScreenManager.GraphicsDevice.Viewport.Height), Color.White * TransitionAlpha);

            if (Guide.IsTrialMode)
            {
                // The button and label positions are fixed pixel positions and do not scale with
                // the viewport.
                spriteBatch.Draw(buttonsX, new Vector2(900, 590), null, Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 1f);
                spriteBatch.DrawString(font, "Buy the Game", new Vector2(970, 590), Color.White);
                // A half-transparent overlay font is drawn over the same text for the label's
                // look.
                spriteBatch.DrawString(fontOverlay, "Buy the Game", new Vector2(970, 590), Color.White * 0.5f);
            }

            spriteBatch.End();

            // The base class draws the menu entries in its own batch, so this batch must end
            // first.
            base.Draw(gameTime);

            // Particles are drawn last, in an additive batch, so they brighten whatever lies under
            // them, including the menu.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            foreach (ParticleSystem particle in particles)
            {
                particle.Draw(spriteBatch, gameTime);
            }
            spriteBatch.End();
        }
        #endregion
    }
    #endregion
}
