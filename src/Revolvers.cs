/*
 * Runs a flying enemy that sweeps back and forth across the visible screen, aims using a player
 * position passed to calulateRotation, and fires bullets it owns and updates itself. Each update
 * sets horizontal velocity from the sweep direction, adds the vertical offset set through
 * RepositionVerticalPos, advances the shot timer, and fires once 1.8 seconds have passed and
 * FireChance lies in 1 to 5. bulletDirection stays zero until calulateRotation sets it.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TileEngine;
#endregion

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// A flying enemy that bounces between the screen edges and fires at the player when its
    /// interval has passed and its fire chance comes up.
    /// </summary>
    public class Revolvers : GameObject
    {
        public Texture2D BulletTexture;
        public List<Bullet> Shots = new List<Bullet>();

        private Vector2 bulletDirection;
        /// <summary>
        /// Negative because bulletDirection points from the target towards this enemy; the sign
        /// turns shots back towards the target.
        /// </summary>
        public float WeaponSpeed = -560;
        /// <summary>
        /// Set from outside; a shot is fired only while it is between 1 and 5 inclusive.
        /// </summary>
        public int FireChance;
        private bool movingRight = false;
        private float flySpeed = 220.0f;
        private Random rand;
        private float shotTimer = 0.0f;
        private float shotMinTimer = 1.8f;        // seconds
        private Vector2 distance;
        private float revolverOffset = 0f;

        public float WeaponFireDelay
        {
            get { return shotMinTimer; }
        }

        public bool CanFireWeapon
        {
            get
            {
                return shotTimer >= WeaponFireDelay;
            }
        }

        public Revolvers(ContentManager content, int cellX, int cellY)
        {
            animations.Add("fly", new AnimationStrip(content.Load<Texture2D>("Textures\\Enemies\\Revolver"), 48, "fly"));
            animations["fly"].LoopAnimation = true;
            animations["fly"].FrameLength = 0.15f;

            BulletTexture = content.Load<Texture2D>("Textures\\EnemyBullet");
            frameHeight = 48;
            frameWidth = 48;

            CollisionRectangle = new Rectangle(4, 2, 40, 22);

            //Set it's location on the TileMap based on the cellX and cellY parameters
            worldLocation = new Vector2(cellX * frameWidth, cellY * frameHeight);

            enabled = true;
            codeBasedBlocks = false;
            flyer = true;
            alpha = 1.0f;
            PlayAnimation("fly");

            rand = new Random();
            revolverOffset = 0f;
        }
        private void AddShot(Vector2 location, Vector2 velocity)
        {
            Bullet tempShot = new Bullet(BulletTexture, 32, "fire", location, velocity, 900f, 0f);
            tempShot.RotateTo(velocity);
            Shots.Add(tempShot);

            // Resetting the timer here spaces shots at least WeaponFireDelay apart.
            shotTimer = 0.0f;
        }

        public void RepositionVerticalPos(float offset)
        {
            revolverOffset = offset;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 flyVector = new Vector2(1, 0);
            velocity = new Vector2(0, velocity.Y);

            // Moving left always uses 300; rightward speed is the 460 set by the left-edge check.
            if (movingRight == false)
            {
                flyVector = new Vector2(-1, 0);
                flySpeed = 300f;
            }

            // The edge checks run after flyVector is chosen, so a direction flip takes effect on
            // the next update; the right edge subtracts frameWidth so the whole sprite stays on
            // screen.
            if (TileEngine.Camera.WorldToScreen(worldLocation).X <= 0)
            {
                movingRight = true;
                flySpeed = 460f;
            }
            if (TileEngine.Camera.WorldToScreen(worldLocation).X >= TileEngine.Camera.ViewPortWidth - frameWidth)
            {
                movingRight = false;
                flySpeed = 300f;
            }

            flyVector *= flySpeed;
            velocity += flyVector;
            // The offset is added every update until it is changed, and Y is capped at 2352 so the
            // enemy cannot move below that.
            worldLocation.Y += revolverOffset;
			worldLocation.Y = Math.Min(worldLocation.Y, 2352);
			
			shotTimer += elapsed;

            if (CanFireWeapon)
            {
                // If FireChance is out of range the timer keeps growing, so the enemy fires on the
                // first update where it comes back into range.
                if (FireChance >= 1 && FireChance <= 5)
                {
                    AddShot(Center, bulletDirection * WeaponSpeed);
                    SoundManager.PlayCue("Enemy Shot");
                }
            }
            for (int i = Shots.Count - 1; i >= 0; i--)
            {
                Shots[i].Update(gameTime);
            }

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (Bullet bullet in Shots)
            {
                bullet.Draw(spriteBatch);
            }
            
            base.Draw(spriteBatch);
        }

        public void calulateRotation(Vector2 playerPos)
        {
            // Facing is the vector from a target 80 pixels right of playerPos to this enemy,
            // rotated 90 degrees: (x, y) becomes (-y, x).
            distance = new Vector2((-(Center.Y - (playerPos.Y))), (Center.X - (playerPos.X + 80)));
            distance.Normalize();
            RotateTo(distance);
            // Shots aim at a point shifted right by half the vertical gap: centre (500, 100) and
            // player (300, 400) give (500 - 450, -300) = (50, -300), which WeaponSpeed negates
            // into a mostly downward, slightly leftward shot.
            bulletDirection = new Vector2((Center.X - (playerPos.X + ((playerPos.Y - Center.Y) * 0.5f))), Center.Y - (playerPos.Y));
            bulletDirection.Normalize();
        }

    }
}
