/*
 * A stationary enemy that sits on a tile cell, fires bullets at the player on a fixed cooldown and
 * draws a rotating gun barrel over its idle body animation. Aiming happens in calculateShot, which
 * outside code calls with the player's position. It sets the shot direction, decides whether
 * firing is allowed and turns the barrel sprite. Update then advances the cooldown, spawns a
 * bullet when both the cooldown and that decision allow it, and updates every bullet in Shots.
 * Draw renders the bullets, the body and, while enabled, the barrel.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Sends and Image of a Turret to the level the game objects.
    /// </summary>
    public class AutoTurret : GameObject
    {
        #region Weapon Variable Region
        /// <summary>
        /// Bullets fired by this turret; they are updated and drawn through this turret's Update
        /// and Draw.
        /// </summary>
        public List<Bullet> Shots = new List<Bullet>();
        /// <summary>
        /// Negative because bulletDirection points from the aim point back to the turret, so
        /// multiplying by it flips the shot toward the aim point.
        /// </summary>
        public float WeaponSpeed = -560f;
        public Texture2D BulletTexture;
        private Vector2 bulletDirection;
        /// <summary>
        /// Seconds since the last shot. AddShot sets it to 0, so with shotMinTimer at 0.8 the
        /// turret fires at most once every 0.8 s.
        /// </summary>
        float shotTimer = 0f;
        float shotMinTimer = 0.8f;
        AnimationStrip turretSprite;
        /// <summary>
        /// Set only by calculateShot, so it stays false and the turret never fires until it has
        /// been aimed once.
        /// </summary>
        bool shoot;

        public float WeaponFireDelay
        {
            get { return shotMinTimer; }
        }

        public bool CanFireWeapon
        {
            get { return (shotTimer >= WeaponFireDelay); }
        }

        Vector2 turretAngle = Vector2.Zero;
        #endregion

        #region Constructor Region
        public AutoTurret(ContentManager content, int cellX, int cellY)
            : base()
        {
            animations.Add("idle", new AnimationStrip(
                content.Load<Texture2D>(@"Textures\Enemies\" + "Autoturret"),
                48, "idle"));
            animations["idle"].LoopAnimation = true;
            animations["idle"].FrameLength = .15f;

            BulletTexture = content.Load<Texture2D>(@"Textures\" + "EnemyBullet");

            frameHeight = 48;
            frameWidth = 48;

            CollisionRectangle = new Rectangle(4, 2, 40, 44);

            // Cell coordinates become a world position by multiplying by the tile size.
            worldLocation = new Vector2(cellX * TileEngine.Tile.Width, cellY * TileEngine.Tile.Height);

            enabled = true;
            codeBasedBlocks = false;
            flyer = false;
            alpha = 1.0f;
            PlayAnimation("idle");

            turretSprite = new AnimationStrip(content.Load<Texture2D>(@"Textures\TurretGun"),
                48, "turret");
        }
        #endregion

        #region Weapon Region
        private void AddShot(Vector2 location, Vector2 velocity)
        {
            Bullet newShot = new Bullet(BulletTexture, 32, "fire",
                location, velocity, 900, 0);
            newShot.RotateTo(velocity);
            
            Shots.Add(newShot);
            
            // Restarts the cooldown that CanFireWeapon checks.
            shotTimer = 0;

        }
        #endregion


        #region Update and Draw Region
        public override void Update(GameTime gameTime)
        {
            float elapsedTime =
                (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Horizontal velocity is cleared each frame so the turret never slides; the vertical
            // part is kept.
            velocity = new Vector2(0, velocity.Y);

            shotTimer += elapsedTime;

            if (CanFireWeapon)
            {
                if (shoot)
                {
                    // The bullet spawns 16 px up and left of the turret's center.
                    AddShot(new Vector2(Center.X - 16, Center.Y - 16),
                            bulletDirection * WeaponSpeed);
                    SoundManager.PlayCue("Enemy Shot 2");
                }
            }

            

            // Bullets are updated from the last one to the first.
            int shotIndex = Shots.Count - 1;
            while (shotIndex >= 0)
            {
                Shots[shotIndex].Update(gameTime);
                shotIndex--;
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            /// added foreach loop to draw shots above Enemies
            foreach (Bullet shot in Shots)
            {
                shot.Draw(spriteBatch);
            }

            base.Draw(spriteBatch);

            if (enabled)
            {
                // The barrel is drawn at the body's center, rotated by turretSprite.Rotation
                // around RelativeCenter, and faded with the same Alpha as the body.
                spriteBatch.Draw(turretSprite.Texture,
                TileEngine.Camera.WorldToScreen(Center),
                turretSprite.FrameRectangle, Color.White * Alpha,
                turretSprite.Rotation, RelativeCenter, 1.0f,
                SpriteEffects.None, drawDepth);
            }
        }

        #endregion

        #region Functions

        public void calculateShot(Vector2 playerPos)
        {
            // Firing is switched back on at every call and only cancelled below, so the latest
            // player position alone decides it.
            shoot = true;
            /// Make the player's location center instead of top left
            playerPos += new Vector2(frameWidth, frameHeight);

            float yDisplacement =  playerPos.Y - Center.Y;

            // A negative value means the aim point is above the turret's center, and the turret
            // then holds fire.
            if (yDisplacement < 0)
                shoot = false;

            // The aim point leads horizontally by half the vertical gap. Example: center
            // (100,100), shifted player (200,300) gives yDisplacement 200 and vector (100-300,
            // -200) = (-200,-200). Normalized and multiplied by -560, that is about (396,396),
            // heading right and down toward (300,300).
            bulletDirection = new Vector2(Center.X - (playerPos.X + yDisplacement * 0.5F), Center.Y - playerPos.Y);
                           
            bulletDirection.Normalize();

            turretAngle = bulletDirection;
            // The barrel is turned toward the negated direction, which points at the aim point.
            turretSprite.RotateTo(new Vector2(-turretAngle.X, -turretAngle.Y));
            

        }
        #endregion

    }
}
