/*
 * Runs one level of a side-scrolling shooter. LoadLevel reads a tile map, places the player and
 * camera, and fills static lists with enemies, pickups, coins, the beam and an optional red ring,
 * all taken from cell codes. Initialize must run first, because it stores the content manager and
 * the player that every spawn and every frame depend on. Each Update trims player shots that hit
 * walls, applies tile hazards and pickups, then runs one pass per enemy type that moves, damages,
 * scores and removes it. Draw renders the HUD, the entities and the timed overlays, then draws
 * particles in an additive batch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Every member is static, so only one level exists at a time. LoadLevel therefore has to reset
    /// each list, timer and flag that the previous level left behind.
    /// </summary>
    public static class LevelManager
    {
        #region Declarations

        /// <summary>
        /// Stored by Initialize and passed to every enemy, pickup, beam, ring and particle system
        /// this class creates. LoadLevel and Update both need Initialize to have run first.
        /// </summary>
        static ContentManager Content;

        /// <summary>
        /// The one player object this class reads and changes every frame: position, collision
        /// rectangles, health, shield, smart and freeze bomb flags, alpha and win state.
        /// </summary>
        public static Player player;

        /// <summary>
        /// Assigned only at the end of LoadLevel, or through the CurrentLevel setter. While
        /// LoadLevel scans the map, the level 9, 10 and 15 tests there see the value this field
        /// held when LoadLevel was entered.
        /// </summary>
        static int currentLevel;
        static Texture2D tankLives;
        /// <summary>
        /// HUD panel textures drawn at fixed screen positions by DrawHUD. They are loaded once in
        /// Initialize.
        /// </summary>
        static Texture2D HUDScore, HUDLives, HUDHealthShield, HUDMult;

        /// <summary>
        /// Explosion and spark effects from every source. Update and Draw run each one every frame,
        /// and nothing in this class empties the list except LoadLevel.
        /// </summary>
        static List<ParticleSystem> particles = new List<ParticleSystem>();
        /// <summary>
        /// The pickup lists are filled from map cells (spread, machine, coin) or by random drops
        /// from CheckForPowerUp (life, smart bomb, freeze bomb). An entry is removed as soon as the
        /// player's collision rectangle touches it.
        /// </summary>
        static List<SpreadPowerUp> spreadPowerUps = new List<SpreadPowerUp>();
        static List<MachinePowerUp> machinePowerUps = new List<MachinePowerUp>();
        /// <summary>
        /// One list per enemy type, filled by the LoadLevel scan. Each list is walked from its last
        /// entry to its first, so RemoveAt does not shift entries that are still to be visited.
        /// </summary>
        static List<Shamblers> shamblers = new List<Shamblers>();
        static List<Sniper> snipers = new List<Sniper>();
        static List<Runners> runners = new List<Runners>();
        static List<Bombers> bombers = new List<Bombers>();
        static List<Revolvers> revolvers = new List<Revolvers>();
        static List<Flyers> flyers = new List<Flyers>();
        static List<BigShamblers> bigShamblers = new List<BigShamblers>();
        static List<SpreadSniper> spreadSnipers = new List<SpreadSniper>();
        static List<AutoTurret> autoTurrets = new List<AutoTurret>();
        static List<LifePowerUp> lifePowerUps = new List<LifePowerUp>();
        static List<SmartBomb> smartBombPowerUps = new List<SmartBomb>();
        static List<FreezeBomb> freezeBombPowerUps = new List<FreezeBomb>();
        static List<Coin> coin = new List<Coin>();

        /// <summary>
        /// Set true once the red ring reaches its Final state, and cleared again by LoadLevel.
        /// </summary>
        public static bool GameBeaten;
        
        /// <summary>
        /// Null unless the map has a REDRING cell. Update and Draw both test for null before using
        /// it.
        /// </summary>
        static RedRing redRing;

        /// <summary>
        /// Built from the map's BEAM cell. Update and Draw call it with no null test, so every map
        /// loaded here is expected to contain a BEAM cell.
        /// </summary>
        static Beam beam;

        /// <summary>
        /// Set from the LoadLevel argument, then switched to true by Update once the player's X
        /// passes checkpointLocation. It also picks the spawn cell the next time LoadLevel runs.
        /// </summary>
        public static bool CheckpointReached;
        /// <summary>
        /// Pixel X of a CHECK cell. Columns are scanned left to right, so with several CHECK cells
        /// the rightmost column wins. A map with none leaves the previous value in place.
        /// </summary>
        static int checkpointLocation;
        /// <summary>
        /// drawCheckpoint shows the checkpoint message and drawLevel shows the level title. Each
        /// has a timer that Update advances and Draw compares against a delay.
        /// </summary>
        static bool drawCheckpoint;
        static bool drawLevel;

        /// <summary>
        /// After a hit, recentlyHit stays set for invincibleDuration seconds. During that time
        /// checkInvincibleStatus pulses the player's alpha.
        /// </summary>
        static float invincibleTimer = 0.0f;
        static float invincibleDuration = 1.5f;

        /// <summary>
        /// Makes sure the tank explosion is added only once per death, however many frames the
        /// player stays disabled.
        /// </summary>
        static bool DeathAnimation = false;

        /// <summary>
        /// The "Checkpoint Reached" message stays on screen for checkpointDelay seconds. Draw
        /// resets the timer when it expires.
        /// </summary>
        static float checkpointTimer = 0.0f;
        static float checkpointDelay = 3.00f;

        /// <summary>
        /// The level title and subtitle show for levelDelay seconds after a fresh load, but not
        /// after a checkpoint restart.
        /// </summary>
        static float levelTimer = 0.0f;
        static float levelDelay = 3.00f;

        /// <summary>
        /// Once the ring is Final, winTimer spaces its explosions one winDelay apart. particleCount
        /// caps them at five, and Draw stops drawing the ring once five have played.
        /// </summary>
        static float winTimer = 0.0f;
        static float winDelay = 1.00f;
        static int particleCount = 0;

        /// <summary>
        /// Hard-coded screen size, used only to centre the overlay text.
        /// </summary>
        static int viewportWidth = 1280;
        static int viewportHeight = 720;

        static SpriteFont gameFont, gameFontOverlay, gameFontBig, gameFontBigOverlay;
        static int currentLives;

        /// <summary>
        /// Pixel X of the WIN cell's column. When the player passes it, player.Win is set.
        /// </summary>
        static int destination;

        /// <summary>
        /// Pixel X of the BEAM cell's column. Flyers, auto turrets and revolvers whose X passes it
        /// are disabled.
        /// </summary>
        public static int beamDestination;

        /// <summary>
        /// score is the displayed total. runningScore gets the same additions but loses 25000 each
        /// time CheckFor1Up grants a life.
        /// </summary>
        static int score = 0;
        static int runningScore = 0;
        /// <summary>
        /// Kept in tenths, so 10 means x1.0 and 15 means x1.5. Kills add 1 to it, and unshielded
        /// enemy hits on the player reset it to 10.
        /// </summary>
        static int multiplier;
        static int biggestMultiplier;
        /// <summary>
        /// Either 1 or -1. It flips the direction of the alpha pulse in checkInvincibleStatus
        /// whenever alpha leaves the 0.5 to 1 band.
        /// </summary>
        static int fadeIncrement = 1;

        /// <summary>
        /// Shared generator for power-up drops, revolver fire chances and RandomBetween.
        /// </summary>
        public static Random rand = new Random();

        public static int CurrentLives
        {
            get { return currentLives; }
            set { currentLives = value; }
        }

        public static int CurrentLevel
        {
            get { return currentLevel; }
            set { currentLevel = value;  }
        }

        public static int Score
        {
            get { return score; }
            set { score = value; }
        }

        /// <summary>
        /// Public so other code can read or reset the extra-life counter. It is a plain
        /// pass-through to runningScore.
        /// </summary>
        public static int RunningScore
        {
            get { return runningScore; }
            set { runningScore = value; }
        }

        public static int BiggestMultiplier
        {
            get { return biggestMultiplier; }
            set { biggestMultiplier = value; }
        }

        #endregion

        /// <summary>
        /// Must be called before LoadLevel. It keeps the content manager and player and loads the
        /// four fonts and the HUD textures. Each font is paired with a second one that is drawn
        /// over it at partial opacity.
        /// </summary>
        public static void Initialize(ContentManager content, Player gamePlayer)
        {

            Content = content;
            player = gamePlayer;
            gameFont = content.Load<SpriteFont>("Fonts\\Zekton28");
            gameFontOverlay = content.Load<SpriteFont>("Fonts\\Zekton28_green");
            gameFontBig = content.Load<SpriteFont>("Fonts\\Zekton36");
            gameFontBigOverlay = content.Load<SpriteFont>("Fonts\\Zekton36_green");
            tankLives = content.Load<Texture2D>("Textures\\tankLives");
            HUDScore = content.Load<Texture2D>("Textures\\HUD\\Score");
            HUDLives = content.Load<Texture2D>("Textures\\HUD\\Lives");
            HUDHealthShield = content.Load<Texture2D>("Textures\\HUD\\ShieldHealth");
            HUDMult = content.Load<Texture2D>("Textures\\HUD\\Multiplier");
        }

        /// <summary>
        /// Rebuilds all level state from map file levelNumber, which is zero-padded to three
        /// digits, so level 7 opens "Content\Maps\MAP007.MAP". mapWidth sets how many columns are
        /// scanned. checkPointReached chooses between the CHECK spawn cell and the START spawn
        /// cell.
        /// </summary>
        public static void LoadLevel(int levelNumber, bool checkPointReached, int mapWidth)
        {

            // TitleContainer.OpenStream returns a Stream, and the cast throws InvalidCastException
            // if that stream is not a FileStream.
            TileMap.LoadMap((FileStream)TitleContainer.OpenStream("Content\\Maps\\MAP" + levelNumber.ToString().PadLeft(3, '0') + ".MAP"),mapWidth);
            WeaponManager.Initialize();
            // Clears every entity list before the scan, so entities from the previous level or
            // attempt do not survive.
            spreadPowerUps.Clear();
            machinePowerUps.Clear();
            lifePowerUps.Clear();
            smartBombPowerUps.Clear();
            freezeBombPowerUps.Clear();
            shamblers.Clear();
            snipers.Clear();
            spreadSnipers.Clear();
            runners.Clear();
            bombers.Clear();
            revolvers.Clear();
            flyers.Clear();
            autoTurrets.Clear();
            bigShamblers.Clear();
            particles.Clear();
            // Reset to null so a map without a REDRING cell has no ring, and Update and Draw skip
            // it.
            redRing = null;
            coin.Clear();

            // Clearing this lets the next death play its explosion again.
            DeathAnimation = false;

            drawCheckpoint = false;
            checkpointTimer = 0.0f;

            // Cleared on every load so a win from an earlier level does not carry into this one.
            GameBeaten = false;

            CheckpointReached = checkPointReached;
            // Restarts the invincibility pulse fading downward. Leftover player alpha is not reset
            // here.
            fadeIncrement = 1;

            // A checkpoint restart skips the title card. A fresh start shows it for levelDelay
            // seconds.
            if (CheckpointReached)
                drawLevel = false;
            else
                drawLevel = true;

            levelTimer = 0.0f;

            winTimer = 0.0f;
            particleCount = 0;

            // Both reset to x1.0 at every load. biggestMultiplier then tracks the highest value
            // reached during this attempt.
            multiplier = 10;
            biggestMultiplier = 10;

            // Visits every cell of columns 0 to mapWidth-1 and rows 0 to 59. Rows below 59 are
            // never scanned, and each cell's code is compared against every spawn code.
            for (int x = 0; x < mapWidth; x++)
            {
                for (int y = 0; y < 60; y++)
                {
                    // START is used on a fresh run and always on levels 10 and 15. With a
                    // checkpoint, CHECK is used instead. The level test reads currentLevel before
                    // the assignment at the end of this method.
                    if (CheckpointReached == false || (currentLevel == 10 || currentLevel == 15))
                    {
                        if (TileMap.CellCodeValue(x, y) == "START")
                        {
                            // For a START cell in column 5, the player's X becomes 5 * Tile.Width
                            // and the camera sits 192 pixels to the left of it, so the player
                            // appears inset from the screen's left edge.
                            player.WorldLocation = new Vector2(x * Tile.Width, y * Tile.Height);
                            Camera.Position = new Vector2(x * Tile.Width - 192, y * Tile.Height);
                        }
                    } else if (CheckpointReached == true)
                    {
                        // Outside level 9, the camera goes to the checkpoint's row unchanged.
                        // Level 9 places it 240 pixels higher, while the player stays in the CHECK
                        // cell.
                        if (currentLevel != 9)
                        {
                            if (TileMap.CellCodeValue(x, y) == "CHECK")
                            {
                                player.WorldLocation = new Vector2(x * Tile.Width, y * Tile.Height);
                                Camera.Position = new Vector2(x * Tile.Width - 192, y * Tile.Height);
                            }
                        }
                        else
                        {
                            if (TileMap.CellCodeValue(x, y) == "CHECK")
                            {
                                player.WorldLocation = new Vector2(x * Tile.Width, y * Tile.Height);
                                Camera.Position = new Vector2(x * Tile.Width - 192, y * Tile.Height - 240);
                            }
                        }
                    }
                        

                       // Recorded for every CHECK cell whatever spawn rule applied above. Because
                       // columns rise as the scan goes on, the last match is the rightmost.
                       if (TileMap.CellCodeValue(x, y) == "CHECK")
                       {
                           checkpointLocation = x * Tile.Width;
                       }

                    // If there are several BEAM cells, the last one scanned supplies both the beam
                    // and beamDestination.
                    if (TileMap.CellCodeValue(x, y) == "BEAM")
                    {
                        beamDestination = TileMap.GetPixelByCellX(x);
                        beam = new Beam(Content, x, y);
                    }

                    if (TileMap.CellCodeValue(x, y) == "REDRING")
                    {
                        redRing = new RedRing(Content, x, y);
                    }

                    if (TileMap.CellCodeValue(x, y) == "SPREAD")
                    {
                        spreadPowerUps.Add(new SpreadPowerUp(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "MACHINE")
                    {
                        machinePowerUps.Add(new MachinePowerUp(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "SHAMBLER")
                    {
                        shamblers.Add(new Shamblers(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "SNIPER")
                    {
                        snipers.Add(new Sniper(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "SPREADSNIPER")
                    {
                        spreadSnipers.Add(new SpreadSniper(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "RUNNER")
                    {
                        runners.Add(new Runners(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "BOMBER")
                    {
                        bombers.Add(new Bombers(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "REVOLVER")
                    {
                        revolvers.Add(new Revolvers(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "TURRET")
                    {
                        autoTurrets.Add(new AutoTurret(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "BIGSHAMBLER")
                    {
                        bigShamblers.Add(new BigShamblers(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "FLYER")
                    {
                        flyers.Add(new Flyers(Content, x, y));
                    }

                    if (TileMap.CellCodeValue(x, y) == "COIN")
                    {
                        coin.Add(new Coin(Content, x, y));
                    }

                    // Only the column matters. Any player X past this pixel wins the level in
                    // Update.
                    if (TileMap.CellCodeValue(x, y) == "WIN")
                    {
                        destination = TileMap.GetPixelByCellX(x);
                    }
                }

            }

            // Assigned last, so the spawn rules above see the level number that was current before
            // this call.
            currentLevel = levelNumber;

        }

        /// <summary>
        /// Called once per frame after LoadLevel. While the player is enabled it runs the whole
        /// simulation. While the player is disabled it only starts the death explosion. Timers,
        /// particles, shot expiry and cleanup run in both cases.
        /// </summary>
        public static void Update(GameTime gameTime)
        {
            if (player.Enabled)
            {
                float elapsed;
                // Shots that touched a wall are removed first, so they cannot also hit an enemy
                // behind that wall in this frame.
                checkPlayerShots();
                // Checks tile codes under the player for instant kills and damage before any enemy
                // interaction.
                checkCurrentCellCode();
                elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
                // Advances the invincibility window and alpha pulse using the same elapsed seconds
                // that the freeze bomb uses.
                checkInvincibleStatus(elapsed);
                // CheckSmartBomb reads the trigger, and the next line clears it, so one activation
                // clears the screen for exactly one frame. Running it before the enemy passes lets
                // those passes remove the enemies it disabled in this same frame.
                CheckSmartBomb();
                player.SmartBombActivated = false;
                player.checkFreezeBombStatus(elapsed);
                CheckForWeaponUpgrade(gameTime);
                CheckForCoin(gameTime);
                PowerUpEnabledCheck(gameTime);
                // Each enemy pass skips movement while a freeze bomb is active, but still checks
                // collisions and player shots. Shots used up by an earlier pass are gone before
                // the later passes look at them.
                ShamblerUpdate(gameTime);
                RunnerUpdate(gameTime);
                BomberUpdate(gameTime);
                SniperUpdate(gameTime);
                SpreadSniperUpdate(gameTime);
                RevolverUpdate(gameTime);
                FlyerUpdate(gameTime);
                AutoTurretUpdate(gameTime);
                BigShamblerUpdate(gameTime);
                beam.Update(gameTime);

                if (redRing != null)
                    RedRingUpdate(gameTime);

                // Runs after every scoring source for the frame, so coins and kills from this
                // frame count towards the 25000 threshold.
                CheckFor1Up();
                CheckForBiggestMultiplier();

                // Only a first crossing starts the message. After that, CheckpointReached stays
                // true until the next LoadLevel sets it from its argument.
                if (CheckpointReached == false)
                {
                    if (player.WorldLocation.X > checkpointLocation)
                    {
                        CheckpointReached = true;
                        drawCheckpoint = true;
                    }
                }

                // Compared every frame, so player.Win is set again on each frame the player stays
                // past the WIN column.
                if (player.WorldLocation.X > destination)
                {
                    player.Win = true;
                }
            }
            else
            {
                // The explosion starts at the player's current screen position and drifts against
                // the player's last horizontal velocity.
                if (!DeathAnimation)
                {
                    particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(player.WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "TankParticle"));
                    DeathAnimation = true;
                }

                // Hides any checkpoint message still showing when the player dies.
                drawCheckpoint = false;
            }

            // These timers keep running while the player is dead, so the overlays still expire on
            // schedule.
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (drawCheckpoint)
            {
                checkpointTimer += elapsedTime;
            }

            if (drawLevel)
            {
                levelTimer += elapsedTime;
            }

            foreach (ParticleSystem p in particles)
            {
                p.Update(gameTime);
            }

            // Shots flagged Expired are dropped here, after every collision pass has run. Hits in
            // the enemy passes call RemoveAt directly instead.
            for (int i = WeaponManager.Shots.Count - 1; i >= 0; i--)
            {

                if (WeaponManager.Shots[i].Expired)
                {
                    WeaponManager.Shots.RemoveAt(i);
                }

            }

            // Runs last, so enemies it disables are removed from their lists by the next frame's
            // update passes.
            EnemyCleanup();

        }

        /// <summary>
        /// Keeps the peak multiplier of the attempt. It runs once per frame, so if several kills
        /// land in one frame only the final value is compared.
        /// </summary>
        private static void CheckForBiggestMultiplier()
        {
            if (multiplier > biggestMultiplier)
            {
                biggestMultiplier = multiplier;
            }
        }

        /// <summary>
        /// Expects spriteBatch to have been begun by the caller. It ends that batch and begins an
        /// additive one for particles, which it leaves open, so the caller must end it. Entities
        /// are drawn in list order after the HUD, and the overlays come last.
        /// </summary>
        public static void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            DrawHUD(spriteBatch, gameTime);
            beam.Draw(spriteBatch);

            foreach (SpreadPowerUp s in spreadPowerUps)
            {
                s.Draw(spriteBatch);
            }

            foreach (MachinePowerUp m in machinePowerUps)
            {
                m.Draw(spriteBatch);
            }

            foreach (LifePowerUp l in lifePowerUps)
            {
                l.Draw(spriteBatch);
            }

            foreach (SmartBomb s in smartBombPowerUps)
            {
                s.Draw(spriteBatch);
            }

            foreach (FreezeBomb f in freezeBombPowerUps)
            {
                f.Draw(spriteBatch);
            }

            foreach (Coin c in coin)
            {
                c.Draw(spriteBatch);
            }

            foreach (Shamblers s in shamblers)
            {
                s.Draw(spriteBatch);
            }

            foreach (Sniper s in snipers)
            {
                s.Draw(spriteBatch);
            }

            foreach (SpreadSniper s in spreadSnipers)
            {
                s.Draw(spriteBatch);
            }

            foreach (Runners r in runners)
            {
                r.Draw(spriteBatch);
            }

            foreach (Bombers b in bombers)
            {
                b.Draw(spriteBatch);
            }

            foreach (Revolvers r in revolvers)
            {
                r.Draw(spriteBatch);
            }

            foreach (Flyers f in flyers)
            {
                f.Draw(spriteBatch);
            }

            foreach (AutoTurret a in autoTurrets)
            {
                a.Draw(spriteBatch);
            }

            foreach (BigShamblers b in bigShamblers)
            {
                b.Draw(spriteBatch);
            }

            // The ring stops being drawn after its fifth explosion, but it remains in place for
            // Update.
            if (redRing != null && particleCount < 5)
                redRing.Draw(spriteBatch);


            // Draw, not Update, resets the checkpoint timer and flag when the delay expires. On
            // levels 10 and 15 the message is hidden, though the timer still runs.
            if (drawCheckpoint)
            {
                if (checkpointTimer < checkpointDelay)
                {
                    if (CurrentLevel != 10 && CurrentLevel != 15)
                    {
                        string checkpointString = "Checkpoint Reached";
                        // Centres the text: X is 640 minus half the measured width and Y is 360
                        // minus half the height. Each overlay font is drawn at the same spot at
                        // 0.7 opacity on top of the base font.
                        Vector2 checkpointPos = new Vector2((viewportWidth / 2) - (gameFont.MeasureString(checkpointString).X / 2), (viewportHeight / 2) - (gameFont.MeasureString(checkpointString).Y / 2));
                        spriteBatch.DrawString(gameFont, checkpointString, checkpointPos, Color.White);
                        spriteBatch.DrawString(gameFontOverlay, checkpointString, checkpointPos, Color.White * 0.7f);
                    }
                }
                else
                {
                    checkpointTimer = 0;
                    drawCheckpoint = false;
                }
            }

            // drawLevel is switched off here once levelTimer reaches levelDelay. Until then the
            // title and subtitle are redrawn every frame.
            if (drawLevel)
            {
                if (levelTimer < levelDelay)
                {
                    string levelString = DrawTitle();
                    // Lifted 50 pixels so the larger title sits above the centred subtitle.
                    Vector2 levelPos = new Vector2((viewportWidth / 2) - (gameFontBig.MeasureString(levelString).X / 2), (viewportHeight / 2) - (gameFontBig.MeasureString(levelString).Y / 2) - 50);
                    spriteBatch.DrawString(gameFontBig, levelString, levelPos, Color.White);
                    spriteBatch.DrawString(gameFontBigOverlay, levelString, levelPos, Color.White * 0.7f);

                    string subTitleString = DrawSubLevelTitle();
                    Vector2 subTitlePos = new Vector2((viewportWidth / 2) - (gameFont.MeasureString(subTitleString).X / 2), (viewportHeight / 2) - (gameFont.MeasureString(subTitleString).Y / 2));
                    spriteBatch.DrawString(gameFont, subTitleString, subTitlePos, Color.White);
                    spriteBatch.DrawString(gameFontOverlay, subTitleString, subTitlePos, Color.White * 0.7f);
                }
                else
                {
                    drawLevel = false;
                }

            }

            // Ending and restarting the batch with BlendState.Additive lets overlapping particles
            // brighten each other, without changing how the HUD and entities above were blended.
            spriteBatch.End();
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);

            foreach (ParticleSystem p in particles)
            {
                p.Draw(spriteBatch, gameTime);
            }

        }

        /// <summary>
        /// Draws the HUD panels, the zero-padded score, the reserve lives, the multiplier, and the
        /// player's own bars through player.DrawBars.
        /// </summary>
        private static void DrawHUD(SpriteBatch spriteBatch, GameTime gameTime)
        {
            spriteBatch.Draw(HUDScore, new Vector2(680, 70), Color.White);
            spriteBatch.Draw(HUDHealthShield, new Vector2(1020, 40), Color.White);
            spriteBatch.Draw(HUDLives, new Vector2(980, 70), Color.White);

            // Pads the score to nine digits. A score of 12345 gets four zeros and shows as
            // "000012345". A score longer than nine digits gives a negative count, so the loop
            // adds nothing.
            int numberLength = 9 - Score.ToString().Length;
            string zeros = "";

            for (int x = 0; x < numberLength; x++)
            {
                zeros += "0";
            }

            // The width of "8" acts as a fixed cell width, so every digit lands on a fixed grid
            // even though the font is proportional.
            Vector2 zeroMeasure = gameFont.MeasureString("8");

            string displayScore = zeros + Score.ToString();           

            for (int i = 0; i < displayScore.Length; i++) 
            {
                Vector2 currentMeasure = gameFont.MeasureString(displayScore[i].ToString());
                // Half the difference between the cell size and this glyph's size. Used as a
                // negative origin, it shifts narrow glyphs such as 1 right to the middle of their
                // cell.
                Vector2 diffX = (zeroMeasure - currentMeasure) / 2;
                spriteBatch.DrawString(gameFont, displayScore[i].ToString(), new Vector2(755 + (i* zeroMeasure.X), 70), Color.White, 0, -diffX , 1, SpriteEffects.None, 1);
                spriteBatch.DrawString(gameFontOverlay, displayScore[i].ToString(), new Vector2(755 + (i * zeroMeasure.X), 70), Color.White * 0.5f, 0, -diffX, 1, SpriteEffects.None, 1);            
            }

            spriteBatch.Draw(tankLives, new Vector2(1020, 76), null, Color.White, 0f, Vector2.Zero, 1.2f, SpriteEffects.None, 1);
            // The HUD shows CurrentLives minus one, which leaves out the life in play. The
            // measured width is used as the origin so the number is right-aligned at X 1150.
            Vector2 livesMeasure = gameFont.MeasureString((CurrentLives - 1).ToString());
            spriteBatch.DrawString(gameFont, "x ", new Vector2((1080), 70), Color.White);
            spriteBatch.DrawString(gameFontOverlay, "x ", new Vector2((1080), 70), Color.White * 0.5f);
            spriteBatch.DrawString(gameFont, (CurrentLives - 1).ToString(), new Vector2((1150), 70), Color.White, 0, new Vector2(livesMeasure.X, 0), 1, SpriteEffects.None, 1);
            spriteBatch.DrawString(gameFontOverlay, (CurrentLives - 1).ToString(), new Vector2((1150), 70), Color.White * 0.5f, 0, new Vector2(livesMeasure.X, 0), 1, SpriteEffects.None, 1);

            // Turns tenths into a one-decimal factor, so a multiplier of 15 shows as "1.5" and 10
            // shows as "1.0".
            string tempString = string.Format("{0:0.0}", ((double)multiplier / 10));

            Vector2 multiplierPos = new Vector2(880, 120);

            spriteBatch.DrawString(gameFont, tempString, multiplierPos, Color.White);
            spriteBatch.DrawString(gameFontOverlay, tempString, multiplierPos, Color.White * 0.5f);
            spriteBatch.Draw(HUDMult, new Vector2(820, 120), null, Color.White);

            player.DrawBars(spriteBatch);

        }

        /// <summary>
        /// Maps level numbers 1 to 15 to the title line. Any other number, including 0, gives an
        /// empty string, which Draw still centres and draws.
        /// </summary>
        private static string DrawTitle()
        {
            switch (currentLevel)
            {
                case 1:
                    return "Level 1-1: Storage";
                case 2:
                    return "Level 1-2: Storage";
                case 3:
                    return "Level 1-3: Storage";
                case 4:
                    return "Level 2-1: Motherboard";
                case 5:
                    return "Level 2-2: Motherboard";
                case 6:
                    return "Level 2-3: Motherboard";
                case 7:
                    return "Level 3-1: GPU";
                case 8:
                    return "Level 3-2: GPU";
                case 9:
                    return "Level 3-3: GPU";
                case 10:
                    return "Level 4-1: CPU:Boss";
                case 11:
                    return "Level 5-1: GPU";
                case 12:
                    return "Level 5-2: Motherboard";
                case 13:
                    return "Level 5-3: Storage";
                case 14:
                    return "Level 5-4: Storage";
                case 15:
                    return "Level 6-1: CPU:Boss";
                default:
                    return "";

            }
        }

        /// <summary>
        /// Subtitle shown under DrawTitle's text, keyed the same way. Numbers outside 1 to 15 give
        /// an empty string.
        /// </summary>
        private static string DrawSubLevelTitle()
        {
            switch (currentLevel)
            {
                case 1:
                    return "A Call To Arms";
                case 2:
                    return "Faulty Code";
                case 3:
                    return "All Eyes on You";
                case 4:
                    return "Automated Defense";
                case 5:
                    return "Loose Wiring";
                case 6:
                    return "Peaks and Valleys";
                case 7:
                    return "Choose Wisely";
                case 8:
                    return "Cramped Quarters";
                case 9:
                    return "A Last Line of Defense";
                case 10:
                    return "System Jam! Survive the Attack!";
                case 11:
                    return "Backtracking";
                case 12:
                    return "Ground to Stand On";
                case 13:
                    return "Peek-A-Boo";
                case 14:
                    return "We'll Need Guns";
                case 15:
                    return "Neutralize the Ring!";
                default:
                    return "";

            }
        }


        /// <summary>
        /// Moves, collides and scores flyers. A flyer is disabled when it stops being active, is
        /// shot, or passes the beam, and disabled flyers are removed the next time this pass
        /// reaches them.
        /// </summary>
        private static void FlyerUpdate(GameTime gameTime)
        {
            for (int i = flyers.Count - 1; i >= 0; i--)
            {
                if (flyers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        // && binds tighter than ||. A flyer updates if it is visible, or if its X
                        // lies within the 400 pixels behind the player, so flyers that just left
                        // the screen on the left keep moving.
                        if (Camera.ObjectIsVisible(flyers[i].WorldRectangle) || ((flyers[i].WorldLocation.X < player.WorldLocation.X)) && (flyers[i].WorldLocation.X > player.WorldLocation.X - 400))
                        {
                            flyers[i].Update(gameTime);
                        }
                    }

                    // Retires the flyer when its IsActive reports false, with no score or
                    // particles.
                    if (!flyers[i].IsActive())
                    {
                        flyers[i].Enabled = false;
                    }

                    // Contact hurts for 9 unless recentlyHit is still set. The multiplier is reset
                    // only when that damage is applied, and the same rule applies to every enemy
                    // pass below.
                    if (player.CollisionRectangle.Intersects(flyers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(9);
                            multiplier = 10;
                        }
                    }

                    // The first player shot that overlaps the flyer this frame is used up and
                    // scores the kill.
                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(flyers[i].CollisionRectangle))
                        {
                            flyers[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            // These three points and WorldLocation are the four corners of the
                            // flyer's frame. A drop is rolled only if all four lie in passable
                            // cells, so pickups do not appear inside walls.
                            Vector2 tempPos1 = new Vector2(flyers[i].WorldLocation.X + flyers[i].FrameWidth, flyers[i].WorldLocation.Y);
                            Vector2 tempPos2 = new Vector2(flyers[i].WorldLocation.X, flyers[i].WorldLocation.Y + flyers[i].FrameHeight);
                            Vector2 tempPos3 = new Vector2(flyers[i].WorldLocation.X + flyers[i].FrameWidth, flyers[i].WorldLocation.Y + flyers[i].FrameHeight);

                            if (TileMap.CellIsPassable(TileMap.GetCellByPixel(flyers[i].WorldLocation)) && TileMap.CellIsPassable(TileMap.GetCellByPixel(tempPos1))
                                && TileMap.CellIsPassable(TileMap.GetCellByPixel(tempPos2)) && TileMap.CellIsPassable(TileMap.GetCellByPixel(tempPos3)))
                            {
                                CheckForPowerUp(flyers[i].WorldLocation);
                            }

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(flyers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "FlyerParticle"));
                            // Integer arithmetic: with a multiplier of 13 the kill scores 100 * 13
                            // / 10 = 130, and the multiplier then becomes 14. runningScore gets
                            // the same amount towards an extra life.
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                    // Flyers that cross the beam column explode without scoring or dropping
                    // anything.
                    if (flyers[i].WorldLocation.X > beamDestination)
                    {
                        flyers[i].Enabled = false;
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(flyers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "FlyerParticle"));
                    }
                }
                else
                {
                    // Reached only on a later frame, once the flyer was disabled. This keeps its
                    // entry in the list for the rest of the pass that disabled it.
                    flyers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs the red ring: aiming, movement, its shots against the player or shield, player
        /// shots against it, its shots against walls, and the Final explosion sequence. Update
        /// calls it only when redRing is not null.
        /// </summary>
        private static void RedRingUpdate(GameTime gameTime)
        {
            if (redRing.Enabled)
            {
                // Updating stops in the Final state, which freezes the ring while its explosions
                // play. Otherwise it keeps acting once seen or once the player has passed it.
                if ((Camera.ObjectIsVisible(redRing.WorldRectangle) || (redRing.WorldLocation.X < player.WorldLocation.X)) && (redRing.ringState != RedRing.GameState.Final))
                {
                    // Aims at the player's centre and adjusts its height using the player's
                    // repositionEnemy value before its own Update runs.
                    redRing.calculateShot(player.Center);
                    redRing.RepositionVerticalPos(player.repositionEnemy);
                    redRing.Update(gameTime);
                }

                // With the shield off, a shot touching the player expires even during
                // invincibility, while the 10 damage applies only when recentlyHit is clear. With
                // the shield on, only the shield rectangle is tested and it takes 10.
                for (int j = redRing.Shots.Count - 1; j >= 0; j--)
                {
                    if (player.ShieldSwitch == false)
                    {
                        if (player.CollisionRectangle.Intersects(redRing.Shots[j].CollisionRectangle))
                        {
                            if (!player.recentlyHit)
                            {
                                player.checkHealthStatus(10);
                                multiplier = 10;
                            }

                            redRing.Shots[j].Expired = true;
                        }
                    }
                    else
                    {
                        if (player.shield.CollisionRectangle.Intersects(redRing.Shots[j].CollisionRectangle))
                        {
                            redRing.Shots[j].Expired = true;
                            player.checkShieldDamage(10);
                            SoundManager.PlayCue("Shield Deflection");
                        }
                    }

                    if (redRing.Shots[j].Expired)
                    {
                        redRing.Shots.RemoveAt(j);
                    }
                }

                // Uses a circle test against the ring's centre and radius. There is no break, so
                // every overlapping shot this frame deals damage and is consumed. Ring hits never
                // add score.
                for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                {
                    if (WeaponManager.Shots[j].IsCircleColliding(redRing.Center, redRing.CollisionRadius))
                    {
                        redRing.CaluclateDamage();
                        SoundManager.PlayCue("Collision 4");
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(WeaponManager.Shots[j].WorldLocation), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                        WeaponManager.Shots.RemoveAt(j);
                    }
                }


                // A shot is tested at its left and right edges at mid-height. When either edge is
                // in a solid cell the shot is removed, with a spark at the left edge if that one
                // is solid and otherwise at the right.
                for (int i = redRing.Shots.Count - 1; i >= 0; i--)
                {
                    Vector2 tempPos1 = new Vector2(redRing.Shots[i].CollisionRectangle.Left, redRing.Shots[i].Center.Y);
                    Vector2 tempPos2 = new Vector2(redRing.Shots[i].CollisionRectangle.Right, redRing.Shots[i].Center.Y);
                    if (!TileMap.CellIsPassableByPixel(tempPos1) || !TileMap.CellIsPassableByPixel(tempPos2))
                    {
                        if (!TileMap.CellIsPassableByPixel(tempPos1))
                        {
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos1), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                            redRing.Shots.RemoveAt(i);
                        }
                        else if (!TileMap.CellIsPassableByPixel(tempPos2))
                        {
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos2), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                            redRing.Shots.RemoveAt(i);
                        }
                    }
                }
                // Win and GameBeaten are set every frame while Final. winTimer must go past
                // winDelay before each burst, so five bursts need a little over five seconds.
                if (redRing.ringState == RedRing.GameState.Final)
                {
                    player.Win = true;
                    GameBeaten = true;

                    float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
                    winTimer += elapsedTime;

                    if (winTimer > winDelay)
                    {
                        if (particleCount < 5)
                        {
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(redRing.Center), new Vector2(0, 0), 300f, 900f, 1f, 1.5f, 0.6f, 0.9f, 40, 50, "RedRingParticle"));
                            winTimer = 0;
                            particleCount += 1;
                            SoundManager.PlayCue("Collision 5");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs auto turrets in the same pattern as the other shooting enemies. A turret wakes
        /// early through a widened rectangle and aims only while it is itself visible.
        /// </summary>
        private static void AutoTurretUpdate(GameTime gameTime)
        {
            for (int i = autoTurrets.Count - 1; i >= 0; i--)
            {
                if (autoTurrets[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        // The rectangle grows 200 pixels right and 300 pixels down from the
                        // turret's top-left corner, so the turret updates as soon as that larger
                        // area passes Camera.ObjectIsVisible.
                        Rectangle extendedRectangle = new Rectangle((int)autoTurrets[i].WorldLocation.X, (int)autoTurrets[i].WorldLocation.Y, autoTurrets[i].FrameWidth + 200, autoTurrets[i].FrameHeight + 300);

                        if (Camera.ObjectIsVisible(extendedRectangle))
                        {
                            autoTurrets[i].Update(gameTime);
                        }

                        if (Camera.ObjectIsVisible(autoTurrets[i].WorldRectangle))
                        {
                            autoTurrets[i].calculateShot(player.Center);
                        }
                    }

                    // Contact costs 5 health and an unshielded shot costs 7. Shots blocked by the
                    // shield cost the shield 7 and leave the multiplier alone.
                    if (player.CollisionRectangle.Intersects(autoTurrets[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(5);
                            multiplier = 10;
                        }
                    }

                    for (int j = autoTurrets[i].Shots.Count - 1; j >= 0; j--)
                    {
                        if (player.ShieldSwitch == false)
                        {
                            if (player.CollisionRectangle.Intersects(autoTurrets[i].Shots[j].CollisionRectangle))
                            {
                                if (!player.recentlyHit)
                                {
                                    player.checkHealthStatus(7);
                                    multiplier = 10;
                                }

                                autoTurrets[i].Shots[j].Expired = true;
                            }
                        }
                        else
                        {
                            if (player.shield.CollisionRectangle.Intersects(autoTurrets[i].Shots[j].CollisionRectangle))
                            {
                                autoTurrets[i].Shots[j].Expired = true;
                                player.checkShieldDamage(7);
                                SoundManager.PlayCue("Shield Deflection");
                            }
                        }

                        if (autoTurrets[i].Shots[j].Expired)
                        {
                            autoTurrets[i].Shots.RemoveAt(j);
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(autoTurrets[i].CollisionRectangle))
                        {
                            autoTurrets[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            // Turrets roll a drop at their location without the passable-corner
                            // test that flyers and revolvers use.
                            CheckForPowerUp(autoTurrets[i].WorldLocation);

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(autoTurrets[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "AutoTurretParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                    for (int j = autoTurrets[i].Shots.Count - 1; j >= 0; j--)
                    {
                        Vector2 tempPos1 = new Vector2(autoTurrets[i].Shots[j].CollisionRectangle.Left, autoTurrets[i].Shots[j].Center.Y);
                        Vector2 tempPos2 = new Vector2(autoTurrets[i].Shots[j].CollisionRectangle.Right, autoTurrets[i].Shots[j].Center.Y);
                        if (!TileMap.CellIsPassableByPixel(tempPos1) || !TileMap.CellIsPassableByPixel(tempPos2))
                        {
                            if (!TileMap.CellIsPassableByPixel(tempPos1))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos1), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                autoTurrets[i].Shots.RemoveAt(j);
                            }
                            else if (!TileMap.CellIsPassableByPixel(tempPos2))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos2), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                autoTurrets[i].Shots.RemoveAt(j);
                            }
                        }
                    }

                    // Crossing the beam column disables a turret quietly, with no particles or
                    // score.
                    if (autoTurrets[i].WorldLocation.X > beamDestination)
                    {
                        autoTurrets[i].Enabled = false;
                    }
                }
                else
                {
                    autoTurrets.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs revolvers. While visible and not frozen, each frame they turn towards the player,
        /// get a new 0 to 99 FireChance roll, adjust their height from the player, and update.
        /// Collisions follow the shared enemy pattern.
        /// </summary>
        private static void RevolverUpdate(GameTime gameTime)
        {
            for (int i = revolvers.Count - 1; i >= 0; i--)
            {
                if (revolvers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(revolvers[i].WorldRectangle))
                        {
                            revolvers[i].calulateRotation(player.Center);
                            revolvers[i].FireChance = rand.Next(0, 100);
                            revolvers[i].RepositionVerticalPos(player.repositionEnemy);
                            revolvers[i].Update(gameTime);
                        }
                    }

                    // Revolver contact costs 10 and an unshielded revolver shot costs 7. A blocked
                    // shot costs the shield only 5.
                    if (player.CollisionRectangle.Intersects(revolvers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(10);
                            multiplier = 10;
                        }
                    }

                    for (int j = revolvers[i].Shots.Count - 1; j >= 0; j--)
                    {
                        if (player.ShieldSwitch == false)
                        {
                            if (player.CollisionRectangle.Intersects(revolvers[i].Shots[j].CollisionRectangle))
                            {
                                if (!player.recentlyHit)
                                {
                                    player.checkHealthStatus(7);
                                    multiplier = 10;
                                }

                                revolvers[i].Shots[j].Expired = true;
                            }
                        }
                        else
                        {
                            if (player.shield.CollisionRectangle.Intersects(revolvers[i].Shots[j].CollisionRectangle))
                            {
                                revolvers[i].Shots[j].Expired = true;
                                player.checkShieldDamage(5);
                                SoundManager.PlayCue("Shield Deflection");
                            }
                        }

                        if (revolvers[i].Shots[j].Expired)
                        {
                            revolvers[i].Shots.RemoveAt(j);
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(revolvers[i].CollisionRectangle))
                        {
                            revolvers[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            // Same four-corner passable test as flyers before a drop is rolled, so
                            // revolvers caught in terrain drop nothing.
                            Vector2 tempPos1 = new Vector2(revolvers[i].WorldLocation.X + revolvers[i].FrameWidth, revolvers[i].WorldLocation.Y);
                            Vector2 tempPos2 = new Vector2(revolvers[i].WorldLocation.X, revolvers[i].WorldLocation.Y + revolvers[i].FrameHeight);
                            Vector2 tempPos3 = new Vector2(revolvers[i].WorldLocation.X + revolvers[i].FrameWidth, revolvers[i].WorldLocation.Y + revolvers[i].FrameHeight);

                            if (TileMap.CellIsPassable(TileMap.GetCellByPixel(revolvers[i].WorldLocation)) && TileMap.CellIsPassable(TileMap.GetCellByPixel(tempPos1))
                                && TileMap.CellIsPassable(TileMap.GetCellByPixel(tempPos2)) && TileMap.CellIsPassable(TileMap.GetCellByPixel(tempPos3)))
                            {
                                CheckForPowerUp(revolvers[i].WorldLocation);
                            }

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(revolvers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "RevolverParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                    for (int j = revolvers[i].Shots.Count - 1; j >= 0; j--)
                    {
                        Vector2 tempPos1 = new Vector2(revolvers[i].Shots[j].CollisionRectangle.Left, revolvers[i].Shots[j].Center.Y);
                        Vector2 tempPos2 = new Vector2(revolvers[i].Shots[j].CollisionRectangle.Right, revolvers[i].Shots[j].Center.Y);
                        if (!TileMap.CellIsPassableByPixel(tempPos1) || !TileMap.CellIsPassableByPixel(tempPos2))
                        {
                            if (!TileMap.CellIsPassableByPixel(tempPos1))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos1), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                revolvers[i].Shots.RemoveAt(j);
                            }
                            else if (!TileMap.CellIsPassableByPixel(tempPos2))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos2), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                revolvers[i].Shots.RemoveAt(j);
                            }
                        }
                    }

                    // Unlike turrets, revolvers that cross the beam column explode with particles,
                    // though still without score.
                    if (revolvers[i].WorldLocation.X > beamDestination)
                    {
                        revolvers[i].Enabled = false;
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(revolvers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "RevolverParticle"));
                    }

                }
                else
                {
                    revolvers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs spread snipers: contact costs 7, unshielded shots cost 8 and shielded ones cost the
        /// shield 6. There is no beam-column check for this type.
        /// </summary>
        private static void SpreadSniperUpdate(GameTime gameTime)
        {
            for (int i = spreadSnipers.Count - 1; i >= 0; i--)
            {
                if (spreadSnipers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(spreadSnipers[i].WorldRectangle))
                            spreadSnipers[i].Update(gameTime);
                    }

                    if (player.CollisionRectangle.Intersects(spreadSnipers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(7);
                            multiplier = 10;
                        }
                    }

                    for (int j = spreadSnipers[i].Shots.Count - 1; j >= 0; j--)
                    {
                        if (player.ShieldSwitch == false)
                        {
                            if (player.CollisionRectangle.Intersects(spreadSnipers[i].Shots[j].CollisionRectangle))
                            {
                                if (!player.recentlyHit)
                                {
                                    player.checkHealthStatus(8);
                                    multiplier = 10;
                                }

                                spreadSnipers[i].Shots[j].Expired = true;
                            }
                        }
                        else
                        {
                            if (player.shield.CollisionRectangle.Intersects(spreadSnipers[i].Shots[j].CollisionRectangle))
                            {
                                spreadSnipers[i].Shots[j].Expired = true;
                                player.checkShieldDamage(6);
                                SoundManager.PlayCue("Shield Deflection");
                            }
                        }

                        if (spreadSnipers[i].Shots[j].Expired)
                        {
                            spreadSnipers[i].Shots.RemoveAt(j);
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(spreadSnipers[i].CollisionRectangle))
                        {
                            spreadSnipers[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            CheckForPowerUp(spreadSnipers[i].WorldLocation);

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(spreadSnipers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "SpreadSniperParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                    for (int j = spreadSnipers[i].Shots.Count - 1; j >= 0; j--)
                    {
                        Vector2 tempPos1 = new Vector2(spreadSnipers[i].Shots[j].CollisionRectangle.Left, spreadSnipers[i].Shots[j].Center.Y);
                        Vector2 tempPos2 = new Vector2(spreadSnipers[i].Shots[j].CollisionRectangle.Right, spreadSnipers[i].Shots[j].Center.Y);
                        if (!TileMap.CellIsPassableByPixel(tempPos1) || !TileMap.CellIsPassableByPixel(tempPos2))
                        {
                            if (!TileMap.CellIsPassableByPixel(tempPos1))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos1), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                spreadSnipers[i].Shots.RemoveAt(j);
                            }
                            else if (!TileMap.CellIsPassableByPixel(tempPos2))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos2), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                spreadSnipers[i].Shots.RemoveAt(j);
                            }
                        }
                    }

                }
                else
                {
                    spreadSnipers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs snipers with contact 5, unshielded shot 7 and shield 7. The shot list is handled in
        /// three steps: player or shield hits, then player shots on the sniper, then shots hitting
        /// walls.
        /// </summary>
        private static void SniperUpdate(GameTime gameTime)
        {
            for (int i = snipers.Count - 1; i >= 0; i--)
            {
                if (snipers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(snipers[i].WorldRectangle))
                            snipers[i].Update(gameTime);
                    }   

                    if (player.CollisionRectangle.Intersects(snipers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(5);
                            multiplier = 10;
                        }
                    }

                    for (int j = snipers[i].Shots.Count - 1; j >= 0; j--)
                    {
                        if (player.ShieldSwitch == false)
                        {
                            if (player.CollisionRectangle.Intersects(snipers[i].Shots[j].CollisionRectangle))
                            {
                                if (!player.recentlyHit)
                                {
                                    player.checkHealthStatus(7);
                                    multiplier = 10;
                                }

                                snipers[i].Shots[j].Expired = true;
                            }
                        }
                        else
                        {
                            if (player.shield.CollisionRectangle.Intersects(snipers[i].Shots[j].CollisionRectangle))
                            {
                                snipers[i].Shots[j].Expired = true;
                                player.checkShieldDamage(7);
                                SoundManager.PlayCue("Shield Deflection");
                            }
                        }
                        
                        if (snipers[i].Shots[j].Expired)
                        {
                            snipers[i].Shots.RemoveAt(j);
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(snipers[i].CollisionRectangle))
                        {
                            snipers[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            CheckForPowerUp(snipers[i].WorldLocation);

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(snipers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "SniperParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                    for (int j = snipers[i].Shots.Count - 1; j >= 0; j--)
                    {
                        Vector2 tempPos1 = new Vector2(snipers[i].Shots[j].CollisionRectangle.Left, snipers[i].Shots[j].Center.Y);
                        Vector2 tempPos2 = new Vector2(snipers[i].Shots[j].CollisionRectangle.Right, snipers[i].Shots[j].Center.Y);
                        if (!TileMap.CellIsPassableByPixel(tempPos1) || !TileMap.CellIsPassableByPixel(tempPos2))
                        {
                            if (!TileMap.CellIsPassableByPixel(tempPos1))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos1), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                snipers[i].Shots.RemoveAt(j);
                            }
                            else if (!TileMap.CellIsPassableByPixel(tempPos2))
                            {
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos2), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                                snipers[i].Shots.RemoveAt(j);
                            }
                        }
                    }

                }
                else
                {
                    snipers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs bombers, which have no shot list here. Until Released is set, each visible frame
        /// recalculates where to drop, using the tile cell at the player's leading edge (X plus
        /// FrameWidth) and the cell at the player's top.
        /// </summary>
        private static void BomberUpdate(GameTime gameTime)
        {
            for (int i = bombers.Count - 1; i >= 0; i--)
            {
                if (bombers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(bombers[i].WorldRectangle))
                        {
                            bombers[i].Update(gameTime);
                            if (bombers[i].Released == false)
                                bombers[i].calculateReleasePoint(TileMap.GetCellByPixelX((int)player.WorldLocation.X + player.FrameWidth), TileMap.GetCellByPixelY((int)player.WorldLocation.Y));
                        }
                    }

                    if (player.CollisionRectangle.Intersects(bombers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            // Bomber contact costs 10. Damage from whatever a bomber releases is
                            // not handled in this pass.
                            player.checkHealthStatus(10);
                            multiplier = 10;
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(bombers[i].CollisionRectangle))
                        {
                            bombers[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            CheckForPowerUp(bombers[i].WorldLocation);
                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(bombers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "BomberParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                }
                else
                {
                    bombers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs runners, the hardest-hitting contact enemy along with big shamblers, at 12 health
        /// per touch. One player shot kills a runner and scores at the current multiplier.
        /// </summary>
        private static void RunnerUpdate(GameTime gameTime)
        {
            for (int i = runners.Count - 1; i >= 0; i--)
            {
                if (runners[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(runners[i].WorldRectangle))
                            runners[i].Update(gameTime);
                    }                

                    if (player.CollisionRectangle.Intersects(runners[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(12);
                            multiplier = 10;
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(runners[i].CollisionRectangle))
                        {
                            runners[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            CheckForPowerUp(runners[i].WorldLocation);

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(runners[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.4f, 0.7f, 25, 30, "RunnerParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                }
                else
                {
                    runners.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs small shamblers: contact costs 7 and one shot kills. They only move while visible
        /// and not frozen.
        /// </summary>
        private static void ShamblerUpdate(GameTime gameTime)
        {
            for (int i = shamblers.Count - 1; i >= 0; i--)
            {
                if (shamblers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(shamblers[i].WorldRectangle))
                            shamblers[i].Update(gameTime);
                    }  

                    if (player.CollisionRectangle.Intersects(shamblers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(7);
                            multiplier = 10;
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(shamblers[i].CollisionRectangle))
                        {
                            shamblers[i].Enabled = false;

                            SoundManager.PlayCue("Collision 4");

                            CheckForPowerUp(shamblers[i].WorldLocation);

                            WeaponManager.Shots.RemoveAt(j);
                            particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(shamblers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 50f, 160f, 0.5f, 1.0f, 0.2f, 0.5f, 40, 50, "SmallShamblerParticle"));
                            Score += 100 * multiplier / 10;
                            RunningScore += 100 * multiplier / 10;
                            multiplier += 1;
                            break;
                        }
                    }

                }
                else
                {
                    shamblers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Runs big shamblers, which take several shots. There is no break, so every overlapping
        /// shot in a frame is consumed and lowers hitPoints.
        /// </summary>
        private static void BigShamblerUpdate(GameTime gameTime)
        {
            for (int i = bigShamblers.Count - 1; i >= 0; i--)
            {
                if (bigShamblers[i].Enabled)
                {
                    if (!player.FreezeBombActivated)
                    {
                        if (Camera.ObjectIsVisible(bigShamblers[i].WorldRectangle))
                            bigShamblers[i].Update(gameTime);
                    }   

                    if (player.CollisionRectangle.Intersects(bigShamblers[i].CollisionRectangle))
                    {
                        if (!player.recentlyHit)
                        {
                            player.checkHealthStatus(12);
                            multiplier = 10;
                        }
                    }

                    for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
                    {
                        if (WeaponManager.Shots[j].CollisionRectangle.Intersects(bigShamblers[i].CollisionRectangle))
                        {
                            // Each surviving hit also adds 30 to WalkSpeed, so a damaged big
                            // shambler moves faster.
                            bigShamblers[i].hitPoints--;
                            
                            WeaponManager.Shots.RemoveAt(j);

                            if (bigShamblers[i].hitPoints > 0)
                            {
                                bigShamblers[i].WalkSpeed += 30;
                            }

                            // Death, score and a possible drop happen only on the hit that brings
                            // hitPoints to exactly zero. Further shots in the same frame are still
                            // removed but do nothing else.
                            if (bigShamblers[i].hitPoints == 0)
                            {
                                bigShamblers[i].Enabled = false;

                                SoundManager.PlayCue("Collision 4");

                                CheckForPowerUp(bigShamblers[i].WorldLocation);
                                
                                particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(bigShamblers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 50f, 160f, 0.5f, 1.0f, 0.2f, 0.5f, 40, 50, "BigShamblerParticle"));
                                Score += 100 * multiplier / 10;
                                RunningScore += 100 * multiplier / 10;
                                multiplier += 1;
                            }

                        }
                    }
                }
                else
                {
                    bigShamblers.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Disables enemies that fail Camera.ObjectIsVisible and lie left of the player, so enemies
        /// the player has passed do not keep running. Flyers are not part of this sweep.
        /// </summary>
        private static void EnemyCleanup()
        {
            for (int i = snipers.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(snipers[i].WorldRectangle) && snipers[i].WorldLocation.X < player.WorldLocation.X)
                {
                    snipers[i].Enabled = false;
                }
            }

            for (int i = spreadSnipers.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(spreadSnipers[i].WorldRectangle) && spreadSnipers[i].WorldLocation.X < player.WorldLocation.X)
                {
                    spreadSnipers[i].Enabled = false;
                }
            }

            for (int i = shamblers.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(shamblers[i].WorldRectangle) && shamblers[i].WorldLocation.X < player.WorldLocation.X)
                {
                    shamblers[i].Enabled = false;
                }
            }

            for (int i = bigShamblers.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(bigShamblers[i].WorldRectangle) && bigShamblers[i].WorldLocation.X < player.WorldLocation.X)
                {
                    bigShamblers[i].Enabled = false;
                }
            }

            for (int i = runners.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(runners[i].WorldRectangle) && runners[i].WorldLocation.X < player.WorldLocation.X)
                {
                    runners[i].Enabled = false;
                }
            }

            for (int i = bombers.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(bombers[i].WorldRectangle) && bombers[i].WorldLocation.X < player.WorldLocation.X)
                {
                    bombers[i].Enabled = false;
                }
            }

            for (int i = autoTurrets.Count - 1; i >= 0; i--)
            {
                if (!Camera.ObjectIsVisible(autoTurrets[i].WorldRectangle) && autoTurrets[i].WorldLocation.X < player.WorldLocation.X)
                {
                    autoTurrets[i].Enabled = false;
                }
            }

            for (int i = revolvers.Count - 1; i >= 0; i--)
            {
                // Revolvers must also be below the player (greater Y) before they are retired, so
                // one that is behind but higher up stays enabled.
                if (!Camera.ObjectIsVisible(revolvers[i].WorldRectangle) && revolvers[i].WorldLocation.Y > player.WorldLocation.Y && revolvers[i].WorldLocation.X < player.WorldLocation.X)
                {
                    revolvers[i].Enabled = false;
                }
            }
        }

        /// <summary>
        /// While player.SmartBombActivated is set, every enemy that passes Camera.ObjectIsVisible
        /// is disabled with its particles and a drop roll. No score is added and the multiplier
        /// does not change. The red ring and enemy shots already in flight are left alone.
        /// </summary>
        private static void CheckSmartBomb()
        {
            for (int i = snipers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(snipers[i].WorldRectangle))
                    {
                        snipers[i].Enabled = false;

                        CheckForPowerUp(snipers[i].WorldLocation);

                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(snipers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "SniperParticle"));
                    }
                }
            }

            for (int i = bigShamblers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(bigShamblers[i].WorldRectangle))
                    {
                        // Big shamblers die at once here, whatever hitPoints they have left.
                        bigShamblers[i].Enabled = false;

                        CheckForPowerUp(bigShamblers[i].WorldLocation);

                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(bigShamblers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 60f, 180f, 0.5f, 1.0f, 0.4f, 0.7f, 15, 20, "BigShamblerParticle"));
                    }
                }
            }

            for (int i = spreadSnipers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(spreadSnipers[i].WorldRectangle))
                    {
                        spreadSnipers[i].Enabled = false;

                        CheckForPowerUp(spreadSnipers[i].WorldLocation);

                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(spreadSnipers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "SpreadSniperParticle"));
                    }
                }
            }

            for (int i = shamblers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(shamblers[i].WorldRectangle))
                    {
                        shamblers[i].Enabled = false;

                        CheckForPowerUp(shamblers[i].WorldLocation);

                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(shamblers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 50f, 160f, 0.5f, 1.0f, 0.2f, 0.5f, 40, 50, "SmallShamblerParticle"));
                    }
                }
            }

            for (int i = runners.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(runners[i].WorldRectangle))
                    {
                        runners[i].Enabled = false;

                        CheckForPowerUp(runners[i].WorldLocation);

                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(runners[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.4f, 0.7f, 25, 30, "RunnerParticle"));
                    }
                }
            }

            for (int i = bombers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(bombers[i].WorldRectangle))
                    {
                        bombers[i].Enabled = false;

                        CheckForPowerUp(bombers[i].WorldLocation);

                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(bombers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "BomberParticle"));
                    }
                }
            }

            for (int i = revolvers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(revolvers[i].WorldRectangle))
                    {
                        revolvers[i].Enabled = false;
                        // Revolvers, turrets and flyers cleared by the bomb roll drops without the
                        // passable-corner test used when they are shot.
                        CheckForPowerUp(revolvers[i].WorldLocation);
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(revolvers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "RevolverParticle"));
                    }
                }
            }

            for (int i = autoTurrets.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(autoTurrets[i].WorldRectangle))
                    {
                        autoTurrets[i].Enabled = false;
                        CheckForPowerUp(autoTurrets[i].WorldLocation);
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(autoTurrets[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "AutoTurretParticle"));
                    }
                }
            }

            for (int i = flyers.Count - 1; i >= 0; i--)
            {
                if (player.SmartBombActivated)
                {
                    if (Camera.ObjectIsVisible(flyers[i].WorldRectangle))
                    {
                        flyers[i].Enabled = false;
                        CheckForPowerUp(flyers[i].WorldLocation);
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(flyers[i].WorldLocation), new Vector2(-player.Velocity.X, 0), 80f, 240f, 0.5f, 1.0f, 0.6f, 0.9f, 25, 30, "FlyerParticle"));
                    }
                }
            }
        }

        /// <summary>
        /// Rolls 0 to 99 once per kill. 0 to 3 drops a smart bomb except on levels 13 and 15, 4 to
        /// 7 a freeze bomb except on level 15, and 8 to 11 a life pickup. Rolls of 12 and up drop
        /// nothing, and so does a roll of 2 on level 13.
        /// </summary>
        private static void CheckForPowerUp(Vector2 location)
        {
            int powerUpType = rand.Next(0, 100);

            if (powerUpType >= 0 && powerUpType < 4)
            {
                if (CurrentLevel != 13 && CurrentLevel != 15)
                {
                    smartBombPowerUps.Add(new SmartBomb(Content, (int)location.X, (int)location.Y));
                }
            }
            else if (powerUpType >= 4 && powerUpType < 8)
            {
                if (CurrentLevel != 15)
                {
                    freezeBombPowerUps.Add(new FreezeBomb(Content, (int)location.X, (int)location.Y));
                }
            }
            else if (powerUpType >= 8 && powerUpType < 12)
            {
                lifePowerUps.Add(new LifePowerUp(Content, (int)location.X, (int)location.Y));
            }
        }

        /// <summary>
        /// Updates each random-drop pickup and collects it on contact. A life pickup heals 20. The
        /// bomb pickups set the player's SmartBombActive or FreezeBombActive, which are separate
        /// from the SmartBombActivated and FreezeBombActivated flags read elsewhere in this class.
        /// </summary>
        private static void PowerUpEnabledCheck(GameTime gameTime)
        {
            for (int i = lifePowerUps.Count - 1; i >= 0; i--)
            {
                lifePowerUps[i].Update(gameTime);

                if (player.CollisionRectangle.Intersects(lifePowerUps[i].CollisionRectangle))
                {
                    lifePowerUps.RemoveAt(i);
                    player.increaseHealth(20);
                    SoundManager.PlayCue("Health Super Short");
                }
            }
            for (int i = smartBombPowerUps.Count - 1; i >= 0; i--)
            {
                smartBombPowerUps[i].Update(gameTime);

                if (player.CollisionRectangle.Intersects(smartBombPowerUps[i].CollisionRectangle))
                {
                    smartBombPowerUps.RemoveAt(i);
                    player.SmartBombActive = true;
                    SoundManager.PlayCue("Special Pick Up");
                }
            }
            for (int i = freezeBombPowerUps.Count - 1; i >= 0; i--)
            {
                freezeBombPowerUps[i].Update(gameTime);

                if (player.CollisionRectangle.Intersects(freezeBombPowerUps[i].CollisionRectangle))
                {
                    freezeBombPowerUps.RemoveAt(i);
                    player.FreezeBombActive = true;
                    SoundManager.PlayCue("Special Pick Up");
                }
            }
        }

        /// <summary>
        /// Map-placed weapon pickups. Either one switches WeaponManager to its type and restarts
        /// weaponTimeRemaining at weaponTimeDefault, so picking up the same type again refreshes
        /// its time.
        /// </summary>
        private static void CheckForWeaponUpgrade(GameTime gameTime)
        {
            for (int i = spreadPowerUps.Count - 1; i >= 0; i--)
            {
                spreadPowerUps[i].Update(gameTime);

                if (player.CollisionRectangle.Intersects(spreadPowerUps[i].CollisionRectangle))
                {
                    spreadPowerUps.RemoveAt(i);
                    WeaponManager.CurrentWeaponType = WeaponManager.WeaponType.Spread;
                    WeaponManager.weaponTimeRemaining = WeaponManager.weaponTimeDefault;
                    SoundManager.PlayCue("Weapon Pick Up");
                }
            }
            for (int i = machinePowerUps.Count - 1; i >= 0; i--)
            {
                machinePowerUps[i].Update(gameTime);

                if (player.CollisionRectangle.Intersects(machinePowerUps[i].CollisionRectangle))
                {
                    machinePowerUps.RemoveAt(i);
                    WeaponManager.CurrentWeaponType = WeaponManager.WeaponType.Machine;
                    WeaponManager.weaponTimeRemaining = WeaponManager.weaponTimeDefault;
                    SoundManager.PlayCue("Weapon Pick Up");
                }
            }
        }

        /// <summary>
        /// A coin adds a flat 2000 to both score totals, ignoring the multiplier, so coins count
        /// fully towards the next extra life.
        /// </summary>
        private static void CheckForCoin(GameTime gameTime)
        {
            for (int i = coin.Count - 1; i >= 0; i--)
            {
                coin[i].Update(gameTime);

                if (player.CollisionRectangle.Intersects(coin[i].CollisionRectangle))
                {
                    coin.RemoveAt(i);
                    Score += 2000;
                    RunningScore += 2000;
                    SoundManager.PlayCue("Cash Register");
                }
            }
        }

        /// <summary>
        /// Grants at most one life per call. A running score of 26500 becomes 1500 with one extra
        /// life. A total over 50000 grants its second life on the following frame.
        /// </summary>
        private static void CheckFor1Up()
        {
            if (RunningScore >= 25000)
            {
                RunningScore -= 25000;
                CurrentLives += 1;
            }
        }

        /// <summary>
        /// Tests six points on the player against tile codes: the centre, the left and right sides
        /// at centre height, and three points along the bottom, each moved 3 pixels inwards.
        /// halfWidth sets both the horizontal and the downward offsets, so a 64-pixel frame probes
        /// 29 pixels out.
        /// </summary>
        private static void checkCurrentCellCode()
        {
            int halfWidth = player.FrameWidth/2;
            string centerCode = TileMap.CellCodeValue(TileMap.GetCellByPixel(player.Center));
            string rightCode = TileMap.CellCodeValue(TileMap.GetCellByPixel(new Vector2(player.Center.X + halfWidth - 3, player.Center.Y)));
            string leftCode = TileMap.CellCodeValue(TileMap.GetCellByPixel(new Vector2(player.Center.X - halfWidth + 3, player.Center.Y)));
            string bLeftCode = TileMap.CellCodeValue(TileMap.GetCellByPixel(new Vector2(player.Center.X - halfWidth + 3, player.Center.Y + halfWidth - 3)));
            string bRightCode = TileMap.CellCodeValue(TileMap.GetCellByPixel(new Vector2(player.Center.X + halfWidth - 3, player.Center.Y + halfWidth - 3)));
            string bCenterCode = TileMap.CellCodeValue(TileMap.GetCellByPixel(new Vector2(player.Center.X, player.Center.Y + halfWidth - 3)));

            // The else-if chain calls Kill at most once per frame, even when several probes touch
            // LETHAL cells.
            if (centerCode == "LETHAL")
            {
                player.Kill();
            }
            else if (rightCode == "LETHAL")
            {
                player.Kill();
            }
            else if (leftCode == "LETHAL")
            {
                player.Kill();
            }
            else if (bRightCode == "LETHAL")
            {
                player.Kill();
            }
            else if (bCenterCode == "LETHAL")
            {
                player.Kill();
            }
            else if (bLeftCode == "LETHAL")
            {
                player.Kill();
            }

            // Checked separately from LETHAL, so a HARMFUL tile also applies. It costs 10 at most
            // once per frame, only outside invincibility, and unlike enemy hits it does not reset
            // the multiplier.
            if (centerCode == "HARMFUL")
            {
                if (!player.recentlyHit)
                    player.checkHealthStatus(10);
            }
            else if (rightCode == "HARMFUL")
            {
                if (!player.recentlyHit)
                    player.checkHealthStatus(10);
            }
            else if (leftCode == "HARMFUL")
            {
                if (!player.recentlyHit)
                    player.checkHealthStatus(10);
            }
            else if (bRightCode == "HARMFUL")
            {
                if (!player.recentlyHit)
                    player.checkHealthStatus(10);
            }
            else if (bCenterCode == "HARMFUL")
            {
                if (!player.recentlyHit)
                    player.checkHealthStatus(10);
            }
            else if (bLeftCode == "HARMFUL")
            {
                if (!player.recentlyHit)
                    player.checkHealthStatus(10);
            }
        }

        /// <summary>
        /// While recentlyHit is set, alpha moves by 2 per second in fadeIncrement's direction and
        /// reverses at 0.5 or 1. At 60 frames per second it drops about 0.033 a frame, reaching 0.5
        /// in roughly 15 frames. After 1.5 seconds the flag, the timer and alpha are reset.
        /// </summary>
        private static void checkInvincibleStatus(float elapsed)
        {
            if (player.recentlyHit)
            {
                invincibleTimer += elapsed;
                player.Alpha -= (2.0f * elapsed) * fadeIncrement;
                if (player.Alpha <= 0.5f || player.Alpha >= 1f) fadeIncrement *= -1;

                if (invincibleTimer >= invincibleDuration)
                {
                    player.recentlyHit = false;
                    invincibleTimer = 0;
                    player.Alpha = 1f;
                }
            }
        }

        /// <summary>
        /// Removes player shots whose left or right edge, at mid-height, is in an impassable cell,
        /// and adds a small spark there. The left edge is checked first, so a shot touching walls
        /// at both edges sparks on the left.
        /// </summary>
        private static void checkPlayerShots()
        {
            for (int j = WeaponManager.Shots.Count - 1; j >= 0; j--)
            {
                Vector2 tempPos1 = new Vector2(WeaponManager.Shots[j].CollisionRectangle.Left, WeaponManager.Shots[j].Center.Y);
                Vector2 tempPos2 = new Vector2(WeaponManager.Shots[j].CollisionRectangle.Right, WeaponManager.Shots[j].Center.Y);
                if (!TileMap.CellIsPassableByPixel(tempPos1) || !TileMap.CellIsPassableByPixel(tempPos2))
                {
                    if (!TileMap.CellIsPassableByPixel(tempPos1))
                    {
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos1), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                        WeaponManager.Shots.RemoveAt(j);
                    }
                    else if (!TileMap.CellIsPassableByPixel(tempPos2))
                    {
                        particles.Add(new ParticleSystem(Content, 1, Camera.WorldToScreen(tempPos2), new Vector2(-player.Velocity.X, 0), 20f, 50f, 0.4f, 0.6f, 0.2f, 0.5f, 6, 9, "Bullet"));
                        WeaponManager.Shots.RemoveAt(j);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a uniform float from min up to but not including max, because NextDouble returns
        /// a value in [0, 1). With min 2, max 5 and a draw of 0.5, the result is 3.5.
        /// </summary>
        public static float RandomBetween(float min, float max)
        {
            return min + (float)rand.NextDouble() * (max - min);
        }

    }
}
