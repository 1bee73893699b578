/*
 * Keeps the game's screens in a list whose last entry is the top screen. Each frame, Update
 * refreshes input and then walks a copy of the list from top to bottom, telling each screen
 * whether a screen above it already has the focus or covers it. Draw goes from bottom to top over
 * a copy and skips hidden screens. Screens added before Initialize get their content in
 * LoadContent. Screens added later load their content when they are added and unload it when they
 * are removed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Holds the stack of screens: updates them from the top down, lets the topmost active one
    /// handle input, and draws every screen that is not hidden from the bottom up.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        #region Fields
        /// <summary>
        /// Drawing order: the last screen is the topmost one and gets the focus first.
        /// </summary>
        List<GameScreen> screens = new List<GameScreen>();
        /// <summary>
        /// Working copy for Update. RemoveScreen also takes screens out of it, so a screen removed
        /// during a frame is not updated later in that frame.
        /// </summary>
        List<GameScreen> screensToUpdate = new List<GameScreen>();

        SpriteBatch spriteBatch;
        SpriteFont font;
        SpriteFont fontOverlay;
        SpriteFont fontSmall;
        SpriteFont fontSmallOverlay;
        SpriteFont fontBlue;

        bool isInitialized;

        public HighscoreManager highscoreManager;
        #endregion

        #region Properties
        public SpriteBatch SpriteBatch
        {
            get { return spriteBatch; }
        }

        public SpriteFont Font
        {
            get { return font; }
        }

        public SpriteFont FontOverlay
        {
            get { return fontOverlay; }
        }

        public SpriteFont FontSmall
        {
            get { return fontSmall; }
        }

        public SpriteFont FontSmallOverlay
        {
            get { return fontSmallOverlay; }
        }

        public SpriteFont FontBlue
        {
            get { return fontBlue; }
        }
        #endregion

        #region Initialization
        public ScreenManager(Game game)
            : base(game)
        {
            highscoreManager = new HighscoreManager(game);
        }

        public override void Initialize()
        {
            base.Initialize();

            isInitialized = true;
        }

        protected override void LoadContent()
        {
            ContentManager content = Game.Content;

            spriteBatch = new SpriteBatch(GraphicsDevice);
            font = content.Load<SpriteFont>("Fonts\\Zekton36");
            fontOverlay = content.Load<SpriteFont>("Fonts\\Zekton36_green");
            fontSmall = content.Load<SpriteFont>("Fonts\\Zekton28");
            fontSmallOverlay = content.Load<SpriteFont>("Fonts\\Zekton28_green");
            fontBlue = content.Load<SpriteFont>("Fonts\\Zekton36");

            foreach (GameScreen screen in screens)
            {
                screen.LoadContent();
            }
        }

        protected override void UnloadContent()
        {
            foreach (GameScreen screen in screens)
            {
                screen.UnloadContent();
            }
        }
        #endregion

        #region Update and Draw
        public override void Update(GameTime gameTime)
        {
            // Once per frame, before any screen reads it.
            InputManager.Update();

            screensToUpdate.Clear();
            screensToUpdate.AddRange(screens);

            bool otherScreenHasFocus = false;
            bool coveredByOtherScreen = false;

            while (screensToUpdate.Count > 0)
            {
                GameScreen screen = screensToUpdate[screensToUpdate.Count - 1];
                screensToUpdate.RemoveAt(screensToUpdate.Count - 1);

                screen.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

                // The first screen from the top that is transitioning on or active takes the focus
                // and handles input. Every screen below it is told it is covered, so those screens
                // transition off toward Hidden.
                if (screen.ScreenState == ScreenState.TransitionOn ||
                    screen.ScreenState == ScreenState.Active)
                {
                    if (!otherScreenHasFocus)
                    {
                        screen.HandleInput();

                        otherScreenHasFocus = true;
                    }

                    coveredByOtherScreen = true;
                }
            }
        }

        public override void Draw(GameTime gameTime)
        {
            // Iterates over a copy so the loop survives a screen being added or removed while
            // drawing.
            foreach (GameScreen screen in screens.ToArray())
            {
                if (screen.ScreenState == ScreenState.Hidden)
                    continue;

                screen.Draw(gameTime);
            }
        }
        #endregion

        #region Public Methods
        public void AddScreen(GameScreen screen)
        {
            screen.ScreenManager = this;

            // Before Initialize, the screen's content is loaded later by LoadContent, together
            // with every other screen.
            if (isInitialized)
            {
                screen.LoadContent();
            }

            screens.Add(screen);
        }

        /// <summary>
        /// Removes a screen at once, without a transition.
        /// </summary>
        public void RemoveScreen(GameScreen screen)
        {
            if (isInitialized)
            {
                screen.UnloadContent();
            }

            screens.Remove(screen);
            screensToUpdate.Remove(screen);
        }

        public GameScreen[] GetScreens()
        {
            // Returns a copy, so callers such as LoadingScreen.Load can call ExitScreen, which may
            // remove screens, while looping over the result.
            return screens.ToArray();
        }
        #endregion
    }
}
