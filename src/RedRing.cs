/*
 * A boss enemy that flies back and forth across the camera view, fires at the player and loses
 * three pools of 110 hitpoints in turn. Two state machines run together. ringState steps through
 * three phases, with rotating transitions between them and a final state, as CaluclateDamage
 * drains each pool. weaponState cycles between normal bursts, a move to screen center and a
 * sweeping rapid-fire attack that is used only on level 15. Outside code calls calculateShot to
 * aim and CaluclateDamage on each hit; Update moves the ring, fires into Shots and advances the
 * phase, and Draw renders the shots and then the body.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System;


namespace Red_Ring_Of_Death
{
    public class RedRing : GameObject
    {
        #region Field Region

        /// <summary>
        /// Weapon cycle: Normal, then Transition on level 15 after primaryDelay, then Primary, then
        /// back to Normal.
        /// </summary>
        private WeaponState weaponState = WeaponState.Normal;
        /// <summary>
        /// Damage is taken only in Phase1, Phase2 and Phase3.
        /// </summary>
        public GameState ringState = GameState.Phase1;

        /// <summary>
        /// One pool per phase. CaluclateDamage removes one point per call, so each phase lasts 110
        /// hits.
        /// </summary>
        private int hitpoints1 = 110;
        private int hitpoints2 = 110;
        private int hitpoints3 = 110;

        /// <summary>
        /// Horizontal patrol direction, set by the screen-edge checks in Update.
        /// </summary>
        bool movingRight = false;

        /// <summary>
        /// Horizontal speed in pixels per second. It is kept between frames, so a state that does
        /// not set it keeps the last value.
        /// </summary>
        float flySpeed = 0;

        public Texture2D BulletTexture;

        #region Weapon Field Region
        public List<Bullet> Shots = new List<Bullet>();
        /// <summary>
        /// Negative because bulletDirection points from the aim point back to the ring.
        /// </summary>
        public float WeaponSpeed = -560f;
        private Vector2 bulletDirection;

        float shotTimer = 0f;
        /// <summary>
        /// Minimum gap between normal shots; AddShot resets shotTimer.
        /// </summary>
        float shotMinTimer = 0.12f;

        public float WeaponFireDelay
        {
            get { return shotMinTimer; }
        }

        public bool CanFireWeapon
        {
            get { return (shotTimer >= WeaponFireDelay); }
        }

        /// <summary>
        /// Cadence used only in the Primary state: one shot every 0.05 s.
        /// </summary>
        float primaryShotTimer = 0f;
        float primaryShotDelay = 0.05f;
        #endregion

        #region Collision Field Region
        /// <summary>
        /// Equal to half of the 144 px frame.
        /// </summary>
        public int CollisionRadius = 72;
        #endregion

        #region Burst Weapon Timer
        /// <summary>
        /// Burst cycle: shots are allowed from 5 s to 6 s, then the timer restarts. So every 6 s
        /// the ring fires for one second, about eight shots spaced 0.12 s apart.
        /// </summary>
        float burstTimer = 0f;
        float minBurstTimer = 5f;
        float maxBurstTimer = 6f;

        public bool CanFirePrimary
        {
            get { return (primaryShotTimer >= primaryShotDelay); }
        }

        public bool CanBurst
        {
            get { return (burstTimer >= minBurstTimer); }
        }
        #endregion

        #region Hyper Speed Timer
        /// <summary>
        /// Hyper cycle: from 15 s to 20 s the ring flies at 640 px/s leftward or 1200 px/s
        /// rightward, then the timer restarts.
        /// </summary>
        float hyperTimer = 0f;
        float minHyperTimer = 15f;
        float maxHyperTimer = 20f;

        public bool CanHyper
        {
            get { return (hyperTimer >= minHyperTimer); }
        }
        #endregion

        #region Transition Weapon Timer
        /// <summary>
        /// primaryDelay is the time spent in Normal before a Transition is considered; weaponDelay
        /// is how long the ring must hold at center before the Primary attack.
        /// </summary>
        float primaryTimer = 0f;
        float primaryDelay = 30f;

        float weaponTimer = 0;
        float weaponDelay = 2f;
        #endregion

        #region Primary Weapon Timer
        /// <summary>
        /// Length of the Primary attack. offset is the horizontal aim shift it sweeps, and
        /// laserDirection is the sign of that sweep.
        /// </summary>
        float laserTimer = 0f;
        float laserDelay = 10.5f;

        float offset = -1200;
        int laserDirection = 1;
        #endregion

        /// <summary>
        /// Vertical shift added to worldLocation.Y on every Update.
        /// </summary>
        float redRingOffset;
        /// <summary>
        /// Latches true once the ring comes within 200 px of the beam destination.
        /// </summary>
        bool closeToBeam = false;

        #endregion


        #region Constructor Region

        public RedRing(ContentManager content, int cellX, int cellY)
            : base()
        {
            animations.Add("phaseOne", new AnimationStrip(
                content.Load<Texture2D>(@"Textures\Boss\RedRing0"),
                144, "phaseOne"));
            animations["phaseOne"].LoopAnimation = true;
            animations["phaseOne"].FrameLength = .05f;

            animations.Add("phaseTwo", new AnimationStrip(
                content.Load<Texture2D>(@"Textures\Boss\RedRing1"),
                144, "phaseTwo"));
            animations["phaseTwo"].LoopAnimation = true;
            animations["phaseTwo"].FrameLength = .05f;

            animations.Add("phaseThree", new AnimationStrip(
                content.Load<Texture2D>(@"Textures\Boss\RedRing2"),
                144, "phaseThree"));
            animations["phaseThree"].LoopAnimation = true;
            animations["phaseThree"].FrameLength = .05f;

            animations.Add("finalPhase", new AnimationStrip(
                content.Load<Texture2D>(@"Textures\Boss\RedRing3"),
                144, "finalPhase"));
            animations["finalPhase"].LoopAnimation = true;
            animations["finalPhase"].FrameLength = .05f;

            BulletTexture = content.Load<Texture2D>(@"Textures\" + "EnemyBullet");

            frameHeight = 144;
            frameWidth = 144;
            CollisionRectangle = new Rectangle(8, 2, 32, 44);

            // Cell coordinates become a world position by multiplying by the tile size.
            worldLocation = new Vector2(cellX * TileEngine.Tile.Width, cellY * TileEngine.Tile.Height);

            enabled = true;
            codeBasedBlocks = false;
            flyer = true;
            alpha = 1.0f;
            PlayAnimation("phaseOne");

            movingRight = false;

            redRingOffset = 0;
            closeToBeam = false;
        }

        #endregion


        #region Weapon Region
        private void AddShot(Vector2 location, Vector2 velocity)
        {
            Bullet newShot = new Bullet(BulletTexture, 32, "fire",
                location, velocity, 1200, 0);
            newShot.RotateTo(velocity);
            
            Shots.Add(newShot);
            
            shotTimer = 0;

        }

        /// <summary>
        /// The value is applied on every Update, not once, so a nonzero offset keeps moving the
        /// ring each frame.
        /// </summary>
        public void RepositionVerticalPos(float offset)
        {
            this.redRingOffset = offset;
        }
        #endregion

        #region Update and Draw Region

        public override void Update(GameTime gameTime)
        {
            float elapsedTime = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Defaults to rightward. Only Normal with movingRight false turns it left, so in
            // Transition and Primary the ring always moves right.
            Vector2 direction = new Vector2(1, 0);

            // Never reset here. Once set, the ring skips all patrol and weapon logic and just
            // moves left at 200 px/s.
            if (this.worldLocation.X > (LevelManager.beamDestination - 200))
            {
                closeToBeam = true;
            }

            // Horizontal velocity is rebuilt each frame from direction and flySpeed; the vertical
            // part is kept.
            velocity = new Vector2(0, velocity.Y);

            if (!closeToBeam)
            {
                if (weaponState == WeaponState.Normal)
                {
                    if (!movingRight)
                    {
                        direction = new Vector2(-1, 0);
                        // A slow leftward drift; the rightward speed comes from the left-edge
                        // check below.
                        flySpeed = 40;
                    }

                    burstTimer += elapsedTime;
                    hyperTimer += elapsedTime;
                    shotTimer += elapsedTime;

                    if (CanHyper)
                    {
                        // Hyper overrides the cruise speed, but the edge checks below run
                        // afterward and can set it to 600 or 40.
                        if (!movingRight)
                            flySpeed = 640;
                        else
                            flySpeed = 1200;

                        if (hyperTimer >= maxHyperTimer)
                            hyperTimer = 0f;
                    }

                    if (CanFireWeapon)
                    {
                        if (CanBurst)
                        {
                            // No shots are fired once the ring is in its Final state, though the
                            // burst timer still cycles.
                            if (!closeToBeam && ringState != GameState.Final)
                            {
                                AddShot(new Vector2(Center.X - 16, Center.Y - 16),
                            bulletDirection * WeaponSpeed);
                                SoundManager.PlayCue("Enemy Shot 2");
                            }

                            if (burstTimer >= maxBurstTimer)
                            {
                                burstTimer = 0f;
                            }
                        }
                    }

                    primaryTimer += elapsedTime;

                    // Triggers every 30 s in Normal. The switch only happens on level 15; on other
                    // levels the timer just restarts.
                    if (primaryTimer > primaryDelay)
                    {
                        if (LevelManager.CurrentLevel == 15)
                            weaponState = WeaponState.Transition;
                        
                        primaryTimer = 0;
                    }
                }

                else if (weaponState == WeaponState.Transition)
                {
                    // The Normal-state timers are zeroed so that a fresh cycle starts when Normal
                    // resumes.
                    shotTimer = 0f;
                    burstTimer = 0f;
                    hyperTimer = 0f;

                    // True when the sprite's left edge is within 5 px of the spot that centers a
                    // 144 px frame on screen. For a 1280 px viewport that is 640 - 72 = 568, so
                    // the range is 563 to 573.
                    if (TileEngine.Camera.WorldToScreen(worldLocation).X >=
                        TileEngine.Camera.ViewPortWidth / 2 - frameWidth / 2 - 5
                        && TileEngine.Camera.WorldToScreen(worldLocation).X <=
                        TileEngine.Camera.ViewPortWidth / 2 - frameWidth / 2 + 5)
                    {
                        direction = new Vector2(1, 0);
                        flySpeed = 280;

                        // weaponTimer only grows while the ring stays inside that window; after 2
                        // s there, the state switches to Primary.
                        weaponTimer += elapsedTime;

                        if (weaponTimer > weaponDelay)
                        {
                            weaponState = WeaponState.Primary;
                            weaponTimer = 0;
                        }
                    }
                }

                else if (weaponState == WeaponState.Primary)
                {
                    laserTimer += elapsedTime;
                    primaryShotTimer += elapsedTime;

                    if (CanFirePrimary)
                    {
                        // This aim includes offset, which calculateShot applies only in Primary.
                        AddShot(new Vector2(Center.X - 16, Center.Y - 16),
                        bulletDirection * WeaponSpeed);
                        primaryShotTimer = 0f;

                        // offset moves 50 per shot between -1200 and 300. That is 30 steps, so one
                        // sweep takes 1.5 s at 0.05 s per shot, and the 10.5 s attack covers seven
                        // sweeps.
                        offset += 50 * laserDirection;
                        offset = MathHelper.Clamp(offset, -1200f, 300f);

                        // The clamp lands exactly on the ends, so == detects them and reverses the
                        // sweep.
                        if (offset == -1200 || offset == 300)
                        {
                            laserDirection *= -1;
                        }
                    }

                    if (laserTimer > laserDelay)
                    {
                        // Returns to Normal with the sweep reset to its start and the ring heading
                        // left.
                        weaponState = WeaponState.Normal;
                        laserTimer = 0f;
                        primaryTimer = 0f;

                        offset = -1200f;
                        movingRight = false;

                    }
                }

                // Once the ring's screen x is at or left of a third of the viewport minus its
                // frame width, it turns right at 600 px/s.
                if (TileEngine.Camera.WorldToScreen(worldLocation).X <=
                    TileEngine.Camera.ViewPortWidth / 3 - frameWidth)
                {
                    movingRight = true;
                    flySpeed = 600;
                }


                // At two thirds of the viewport width the ring goes back to the slow leftward
                // drift.
                if (TileEngine.Camera.WorldToScreen(worldLocation).X >=
                    TileEngine.Camera.ViewPortWidth - (TileEngine.Camera.ViewPortWidth / 3))
                {
                    movingRight = false;
                    flySpeed = 40;
                }

                direction *= flySpeed;

                velocity += direction;
            }

            
            else
                velocity = new Vector2(-200, velocity.Y);

            // Applied every frame. The Y coordinate is then capped at 2352, so the shift cannot
            // push the ring past that value.
            worldLocation.Y += redRingOffset;

            worldLocation.Y = Math.Min(worldLocation.Y, 2352f);

            // Bullets are updated from the last one to the first.
            int shotIndex = Shots.Count - 1;
            while (shotIndex >= 0)
            {
                Shots[shotIndex].Update(gameTime);
                shotIndex--;
            }


            // The phase is checked before base.Update runs.
            CheckAnimation();
            base.Update(gameTime);
        }

        /// <summary>
        /// Advances the phase state machine. When a phase's hitpoints reach zero or less, the ring
        /// switches sprite and rotates in 0.05 rad steps to the next third of a turn: 2π/3 for
        /// Phase 2, 4π/3 for Phase 3. Only then does it accept damage again.
        /// </summary>
        private void CheckAnimation()
        {
            // The default is phaseOne. On frames without a phase change it would still say
            // phaseOne, so the transition blocks re-check currentAnimation to avoid switching
            // back.
            string animationState = "phaseOne";

            if (ringState == GameState.Phase1)
            {
                if (hitpoints1 <= 0)
                {
                    ringState = GameState.Transition1;
                    animationState = "phaseTwo";
                }
            }

            // These are not else-ifs: when Phase1 ends, the same call already starts rotating.
            if (ringState == GameState.Transition1)
            {
                if (currentAnimation == "phaseTwo")
                    animationState = "phaseTwo";

                if (animationState != currentAnimation)
                    PlayAnimation(animationState);

                // Rotation grows 0.05 rad per Update call, not per second. Reaching 2π/3 ≈ 2.094
                // takes 42 calls, and the next transition takes another 42.
                rotation += 0.05f;
                rotation = MathHelper.Min(rotation, 2 * (float)Math.PI / 3);

                if (rotation >= 2 * (float)Math.PI / 3)
                    ringState = GameState.Phase2;

            }

            if (ringState == GameState.Phase2)
            {
                if (hitpoints2 <= 0)
                {
                    ringState = GameState.Transition2;
                    animationState = "phaseThree";

                }
            }

            if (ringState == GameState.Transition2)
            {
                if (currentAnimation == "phaseThree")
                    animationState = "phaseThree";

                if (animationState != currentAnimation)
                    PlayAnimation(animationState);

                rotation += 0.05f;
                rotation = MathHelper.Min(rotation, 4 * (float)Math.PI / 3);

                if (rotation >= 4 * (float)Math.PI / 3)
                    ringState = GameState.Phase3;

            }

            if (ringState == GameState.Phase3)
            {
                // Final plays finalPhase once. No block handles Final, so the state and animation
                // stay as they are from then on.
                if (hitpoints3 <= 0)
                {
                    ringState = GameState.Final;
                    animationState = "finalPhase";
                    if (currentAnimation == "finalPhase")
                        animationState = "finalPhase";

                    if (animationState != currentAnimation)
                        PlayAnimation(animationState);
                }
            }
        }
        
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Shots are drawn first, then the body.
            foreach (Bullet shot in Shots)
            {
                shot.Draw(spriteBatch);
            }
            base.Draw(spriteBatch);
        }
        #endregion

        #region Collison Region

        public enum GameState { Phase1, Phase2, Phase3, Transition1, Transition2, Final }
        private enum WeaponState { Normal, Transition, Primary}

        public void calculateShot(Vector2 playerPos)
        {
            // A fixed shift of 48,48 is applied to the player position, regardless of this ring's
            // 144 px frame.
            playerPos += new Vector2(48,48);

            // Horizontal lead: the aim point moves right by half of how far the player is below
            // the center, or left if the player is above.
            float yDisplacement = playerPos.Y - Center.Y;
            
            if (weaponState != WeaponState.Primary)
            {
                // Example: center (500,500), shifted player (700,700) gives yDisplacement 200 and
                // vector (500-800, -200) = (-300,-200). Normalized and multiplied by -560, that is
                // about (466,311), heading toward (800,700).
                bulletDirection = new Vector2(Center.X - (playerPos.X + yDisplacement * 0.5f), Center.Y - playerPos.Y);
                bulletDirection.Normalize();
            }
            else
            {
                // offset is added to x before normalizing: -1200 aims 1200 px right of the lead
                // point, and 300 aims 300 px left of it.
                bulletDirection = new Vector2(Center.X - (playerPos.X + yDisplacement * 0.5f) + offset, Center.Y - playerPos.Y);
                bulletDirection.Normalize();
            }
        }

        public void CaluclateDamage()
        {
            // Hits during Transition1, Transition2 and Final are ignored.
            if (ringState == GameState.Phase1)
                hitpoints1--;

            else if (ringState == GameState.Phase2)
                hitpoints2--;

            else if (ringState == GameState.Phase3)
                hitpoints3--;
        }

        #endregion
    }
}
