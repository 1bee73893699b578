/*
 * Runs one level of play as a screen. Loading picks the world size, map width, music and
 * background from LevelManager.CurrentLevel. Update then moves a small state machine from Playing
 * into PlayerDead, GameOver or WinTransition, and finally into Win. The death states keep weapons
 * and the level updating while a timer runs, then either reload a fresh GameplayScreen or exit to
 * GameOverScreen. During WinTransition, Draw types out "Stage Cleared" one character at a time
 * using fields set in the constructor. Level, lives and score live in LevelManager's static
 * members, so they carry over when this screen is replaced by a new instance.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using TileEngine;
using System.Text;

namespace Red_Ring_Of_Death
{
    class GameplayScreen : GameScreen
    {
        /// <summary>
        /// The states are checked by separate if blocks in Update, not an else-if chain, so a state
        /// entered in one block is handled by the next block in the same frame.
        /// </summary>
        enum GameState
        {
            Playing,
            PlayerDead,
            GameOver,
            WinTransition,
            Win
        }

        ContentManager content;

        Player player;
        Background background;

        public int mapWidth;

        GameState gameState = GameState.Playing;

        /// <summary>
        /// Seconds spent in PlayerDead or GameOver; it is compared against deathDelay, a 2-second
        /// wait.
        /// </summary>
        float deathTimer = 0.0f;
        float deathDelay = 2.0f;

        /// <summary>
        /// Seconds the cleared text has been shown; Win is entered once it passes 3 seconds.
        /// </summary>
        float transitionTimer = 0.0f;
        float transitionDelay = 3.0f;

        /// <summary>
        /// Used only when LevelManager.GameBeaten is set: the level keeps updating for 4 seconds
        /// before the cleared text appears.
        /// </summary>
        float beatenTimer = 0.0f;
        float beatenDelay = 4.0f;

        /// <summary>
        /// Set during WinTransition; Draw reveals the cleared text only while this is true.
        /// </summary>
        bool showCleared = false;

        /// <summary>
        /// When true, Initialize resets the static progress through StartNewGame; reloads after a
        /// death pass false so lives and level carry over.
        /// </summary>
        bool newGame;

        public GameplayScreen(bool newGame)
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.0);

            this.newGame = newGame;

            // Typewriter settings: at most one character is revealed each time more than 0.08 s
            // has gathered. At 60 fps that is every 5 frames (about 0.083 s), so the 13 characters
            // of "Stage Cleared" take about 1.08 s.
            timeDelay = 0.08f;
            timer = 0.0f;
            index = 0;
            sb = new StringBuilder("");

            text = "Stage Cleared";
        }

        /// <summary>
        /// The music choice follows operator precedence (&amp;&amp; binds before ||). Levels 1–3,
        /// 13 and 14 play Theme 1; levels 4–6 and 12 play Theme 3; levels 7–9 and 11 play Theme 2.
        /// Any other level, such as 0, 10 or 15 and up, plays BossIntro.
        /// </summary>
        public override void LoadContent()
        {
            // The ContentManager is created once and reused if LoadContent runs again on this
            // instance.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            // Initialize must run before the level checks below, because for a new game
            // StartNewGame sets CurrentLevel to 1.
            Initialize(content);

            // Each world width is exactly 48 times mapWidth (320 × 48 = 15360), and the height
            // 2880 is 60 × 48.
            if(LevelManager.CurrentLevel == 0)
            {
                Camera.WorldRectangle = new Rectangle(0, 0, 15360, 2880);
                mapWidth = 320;
            }
            else if (LevelManager.CurrentLevel <= 4 && LevelManager.CurrentLevel != 0)
            {
                // Covers levels 1–4. Level 10 reaches the next branch, and levels 7–13 other than
                // 10 reach the one after it. Levels 14 and up, and negative levels, fall through
                // to the 900-wide else.
                Camera.WorldRectangle = new Rectangle(0, 0, 23040, 2880);
                mapWidth = 480;
            }
            else if ((LevelManager.CurrentLevel > 4 && LevelManager.CurrentLevel <= 6) || LevelManager.CurrentLevel == 10)
            {
                Camera.WorldRectangle = new Rectangle(0, 0, 28800, 2880);
                mapWidth = 600;
            }
            else if (LevelManager.CurrentLevel > 6 && LevelManager.CurrentLevel < 14)
            {
                Camera.WorldRectangle = new Rectangle(0, 0, 34560, 2880);
                mapWidth = 720;
            }
            else
            {
                Camera.WorldRectangle = new Rectangle(0, 0, 43200, 2880);
                mapWidth = 900;
            }
            

            // The camera viewport is fixed at 1280 × 720 whatever the world size.
            Camera.ViewPortWidth = 1280;
            Camera.ViewPortHeight = 720;


            // The level is loaded with the current checkpoint flag and the mapWidth chosen above.
            LevelManager.LoadLevel(LevelManager.CurrentLevel, LevelManager.CheckpointReached,
                mapWidth);

            //play theme music based on level
            if (LevelManager.CurrentLevel <= 3 && LevelManager.CurrentLevel != 0 || LevelManager.CurrentLevel == 13 || LevelManager.CurrentLevel == 14)
                SoundManager.PlayMusic("Theme 1");
            else if ((LevelManager.CurrentLevel > 3 && LevelManager.CurrentLevel <= 6) || LevelManager.CurrentLevel == 12)
                SoundManager.PlayMusic("Theme 3");
            else if ((LevelManager.CurrentLevel > 6 && LevelManager.CurrentLevel <= 9) || LevelManager.CurrentLevel == 11)
                SoundManager.PlayMusic("Theme 2");
            else SoundManager.PlayMusic("BossIntro");
        }

        /// <summary>
        /// The player is built first because LevelManager.Initialize receives it. The background
        /// follows the same level grouping as the music, except that level 10 and levels 15 and up
        /// get the CPU background. Level 0 matches no branch, so no background is assigned for it.
        /// </summary>
        public void Initialize(ContentManager content)
        {
            player = new Player(content);

            // The tile map is sized with 900, the largest mapWidth used in LoadContent.
            TileMap.Initialize(content.Load<Texture2D>("Textures\\tileset1e"), 900);

            LevelManager.Initialize(content, player);


            // This reset must come before the background selection below, which reads
            // CurrentLevel.
            if (newGame)
            {
                StartNewGame();
            }

            //load background textures based on level
            if (LevelManager.CurrentLevel <= 3 && LevelManager.CurrentLevel != 0 || LevelManager.CurrentLevel == 13 || LevelManager.CurrentLevel == 14)
                background = new Background(content, @"Textures\Backgrounds\SGBG1_Storage", @"Textures\Backgrounds\BeamTest");
            else if ((LevelManager.CurrentLevel > 3 && LevelManager.CurrentLevel <= 6) || LevelManager.CurrentLevel == 12)
                background = new Background(content, @"Textures\Backgrounds\SGBG2_Infastructure", @"Textures\Backgrounds\Clouds");
            else if ((LevelManager.CurrentLevel > 6 && LevelManager.CurrentLevel <= 9) || LevelManager.CurrentLevel == 11)
                background = new Background(content, @"Textures\Backgrounds\SGBG3_GPU", @"Textures\Backgrounds\Checkered");
            else if (LevelManager.CurrentLevel == 10 || LevelManager.CurrentLevel == 15 || LevelManager.CurrentLevel > 15)
                background = new Background(content, @"Textures\Backgrounds\SGBG4_CPU", @"Textures\Backgrounds\Twirl");

        }

        /// <summary>
        /// Clears score, gives 30 lives, starts at level 1 with no checkpoint; these are static
        /// LevelManager values shared with later screens.
        /// </summary>
        private void StartNewGame()
        {
            LevelManager.RunningScore = 0;
            LevelManager.Score = 0;
            LevelManager.CurrentLives = 30;
            LevelManager.CurrentLevel = 1;
            LevelManager.CheckpointReached = false;
            
        }

        public override void UnloadContent()
        {
            // Releases everything loaded through this screen's ContentManager.
            content.Unload();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen)
        {
            // The base update receives false for coveredByOtherScreen instead of the value passed
            // in.
            base.Update(gameTime, otherScreenHasFocus, false);

            // Input handling and all state changes happen only while the screen is active.
            if (IsActive)
            {
                // A gamepad that disconnects also pauses, as well as Start or Escape.
                if (InputManager.IsNewButtonPress(Buttons.Start) || InputManager.IsNewKeyPress(Keys.Escape) || 
                    (InputManager.LastGamePadState.IsConnected && !InputManager.GamePadState.IsConnected))
                {
                    // Pausing adds the pause menu and pauses the music; nothing in this method
                    // resumes it.
                    ScreenManager.AddScreen(new PauseMenuScreen());
                    SoundManager.PauseMusic();
                }

                float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (gameState == GameState.Playing)
                {
                    // update the background
                    background.Update();

                    // update the player, tile map, camera and objects
                    player.Update(gameTime);

                    WeaponManager.Update(gameTime);

                    LevelManager.Update(gameTime);

                    // A disabled player means a death. Lives are not reduced here; the check looks
                    // one life ahead. With CurrentLives at 2 this gives 1, so the state becomes
                    // PlayerDead; with CurrentLives at 1 it gives 0, so GameOver.
                    if (!player.Enabled)
                    {
                        // player is currently playing death animation
                        int currentLives = LevelManager.CurrentLives - 1;
                        if (currentLives > 0)
                        {
                            gameState = GameState.PlayerDead;
                            deathTimer = 0;
                        }
                        else
                        {
                            gameState = GameState.GameOver;
                            deathTimer = 0;
                        }
                    }
                    else
                    {
                        // Checked only while the player is alive and enabled.
                        if (player.Win)
                            gameState = GameState.WinTransition;
                    }
                }

                // The player is no longer updated here, but weapons and level objects keep running
                // during the death animation.
                if (gameState == GameState.PlayerDead)
                {
                    WeaponManager.Update(gameTime);

                    LevelManager.Update(gameTime);
                    // The shield flag is forced off on every frame of this state.
                    LevelManager.player.ShieldSwitch = false;

                    SoundManager.StopMusic();

                    // wait until the death delay is over to restart the level and take a life
                    deathTimer += elapsed;
                    // After 2 seconds the level reloads through the loading screen with newGame
                    // false, and one life is taken.
                    if (deathTimer > deathDelay)
                    {
                        LoadingScreen.Load(ScreenManager, true,new GameplayScreen(false));
                        LevelManager.CurrentLives--;
                    }
                }

                // Same as PlayerDead, but the delay ends on the game over screen instead of a
                // reload.
                if (gameState == GameState.GameOver)
                {
                    WeaponManager.Update(gameTime);

                    LevelManager.Update(gameTime);
                    LevelManager.player.ShieldSwitch = false;

                    SoundManager.StopMusic();

                    // wait until the death delay is over to show the game over screen
                    deathTimer += elapsed;
                    if (deathTimer > deathDelay)
                    {
                        ExitScreen();
                        ScreenManager.AddScreen(new GameOverScreen());
                    }
                }

                if (gameState == GameState.WinTransition)
                {
                    // When the game is beaten, the level updates for 4 s before the text shows,
                    // then 3 s more pass before Win, about 7 s in all. Otherwise only the 3 s
                    // applies.
                    if (LevelManager.GameBeaten)
                    {
                        LevelManager.Update(gameTime);
                        beatenTimer += elapsed;

                        if(beatenTimer > beatenDelay)
                        {
                            showCleared = true;

                            transitionTimer += elapsed;

                            if (transitionTimer > transitionDelay)
                            {
                                gameState = GameState.Win;
                                // Both timers are zeroed on entering Win.
                                transitionTimer = 0.0f;
                                beatenTimer = 0.0f;
                            }
                        }
                    }
                    else
                    {
                        showCleared = true;

                        transitionTimer += elapsed;

                        if (transitionTimer > transitionDelay)
                        {
                            gameState = GameState.Win;
                            transitionTimer = 0.0f;
                        }
                    }
                }

                if (gameState == GameState.Win)
                {
                    // Win lasts a single update: music stops, this screen exits, and the end
                    // screen receives the player's current health.
                    SoundManager.StopMusic();
                    
                    ExitScreen();
                    ScreenManager.AddScreen(new EndGamePlayScreen(LevelManager.player.healthBar
                        .currentHealth));
                }
            }
        }

        /// <summary>
        /// State for the cleared-text typewriter: the delay per character, time gathered since the
        /// last character, the next index into text, and the characters revealed so far.
        /// </summary>
        float timeDelay;
        float timer;
        int index;
        StringBuilder sb;
        string text;

        /// <summary>
        /// The background draws first, outside the sprite batch. The tile map, weapons, player and
        /// level objects then draw in one batch in that order, so later ones appear on top.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // make local copies of the SpriteBatch and SpriteFont objects
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;
            SpriteFont fontOverlay = ScreenManager.FontOverlay;

            // Draw the background
            background.Draw(spriteBatch, ScreenManager.GraphicsDevice);

            spriteBatch.Begin();

            TileMap.Draw(spriteBatch);

            WeaponManager.Draw(spriteBatch);

            player.Draw(spriteBatch);

            LevelManager.Draw(spriteBatch, gameTime);

            // Draw stage cleared text
            if (gameState == GameState.WinTransition)
            {
                if (showCleared)
                {
                    // The typing advances here in Draw, using frame time, so it follows drawn
                    // frames rather than Update calls.
                    float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

                    if (index < text.Length)
                    {
                        timer += elapsed;
                        // At most one character is added per frame, however much time has
                        // gathered.
                        if (timer > timeDelay)
                        {
                            sb.Append(text[index]);
                            timer = 0.0f;
                            index++;
                        }
                    }

                    // The text is centred on the width of the full string, not the part shown so
                    // far, so the left edge stays fixed as characters appear.
                    Vector2 sizeTextToCenter = font.MeasureString(text);
                    string result = sb.ToString();

                    // Draw a faded copy of the text behind the overlay text
                    spriteBatch.DrawString(font, result,
                        new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - sizeTextToCenter.X / 2, 128),
                        Color.White * 0.5f);
                    // The overlay font is drawn over the half-transparent copy at the same
                    // position.
                    spriteBatch.DrawString(fontOverlay, result,
                        new Vector2(ScreenManager.GraphicsDevice.Viewport.Width / 2 - sizeTextToCenter.X / 2, 128),
                        Color.White);
                }
            }

            spriteBatch.End();
        }
    }
}
