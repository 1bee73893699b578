/*
 * An enemy sniper stands at its spawn cell and, every 0.8 seconds, fires three bullets in a fan.
 * One bullet goes straight along the negative x axis, and two more leave 15 degrees to either side
 * at the same speed. It keeps its own bullets in Shots and updates and draws them together with
 * itself. shotTimer counts up each frame, and each AddShot resets it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TileEngine;

namespace Red_Ring_Of_Death
{
    public class SpreadSniper : GameObject
    {
        public List<Bullet> Shots = new List<Bullet>();
        public float WeaponFireDelay { get { return shotMinTimer; } }
        public bool CanFireWeapon { get { return shotTimer >= WeaponFireDelay; } }
        /// <summary>
        /// Negative, so direction (1, 0) times this gives velocity (-1000, 0), a shot to the left.
        /// </summary>
        public float WeaponSpeed = -1000f;

        private float shotTimer = 0;
        /// <summary>
        /// WeaponFireDelay returns this value, so changing it alters the volley rate.
        /// </summary>
        private float shotMinTimer = 0.80f;

        public Texture2D BulletTexture;

        private float spreadWeaponSplitAngle = 15f;
        private Vector2 direction;


        public SpreadSniper(ContentManager content, int cellX, int cellY)
        {
            animations.Add("idle", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\sniper2"), 96, "idle"));
            animations["idle"].LoopAnimation = true;
            animations["idle"].FrameLength = .25f;

            BulletTexture = content.Load<Texture2D>(@"Textures\EnemyBullet");

            frameHeight = 96;
            frameWidth = 96;
            CollisionRectangle = new Rectangle(20, 4, 56, 88);

            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);

            enabled = true;
            codeBasedBlocks = false;
            flyer = false;

            alpha = 1.0f;

            PlayAnimation("idle");
        }

        private void AddShot(Vector2 location, Vector2 velocity)
        {
            // Every shot resets shotTimer. All three shots of one volley therefore restart the
            // same 0.8-second wait.
            Bullet spreadShot = new Bullet(BulletTexture, 32, "fire", location, velocity, 900.0f, 0f);
            spreadShot.RotateTo(velocity);
            Shots.Add(spreadShot);
            shotTimer = 0.0f;
        }

        public override void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            shotTimer += elapsed;

            if (CanFireWeapon)
            {
                direction = new Vector2(1, 0);
                Vector2 shotVelocity = direction * WeaponSpeed;
                // The spawn point is Center offset by 16 on each axis, which centres a 32-pixel
                // bullet frame on the sniper.
                AddShot(new Vector2(Center.X - 16, Center.Y - 16), shotVelocity);
                // Calculate angle of original shot
                float originalAngle = (float)Math.Atan2(shotVelocity.Y, shotVelocity.X);
                // Calculate radian angle of spread split
                float spreadAngle = MathHelper.ToRadians(spreadWeaponSplitAngle);
                // Shoot at +/- angle
                AddShot(new Vector2(Center.X - 16, Center.Y - 16), new Vector2((float)Math.Cos(originalAngle - spreadAngle), (float)Math.Sin(originalAngle - spreadAngle)) * shotVelocity.Length());
                // Atan2(0, -1000) is pi, so the side shots leave at 165 and 195 degrees, each with
                // speed 1000, matching the centre shot.
                AddShot(new Vector2(Center.X - 16, Center.Y - 16), new Vector2((float)Math.Cos(originalAngle + spreadAngle), (float)Math.Sin(originalAngle + spreadAngle)) * shotVelocity.Length());
                SoundManager.PlayCue("Enemy Shot 2");
            }

            // This loop only updates the bullets and removes none of them.
            for (int i = Shots.Count - 1; i >= 0; i--)
                Shots[i].Update(gameTime);

            base.Update(gameTime);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            foreach (Bullet bullet in Shots)
                bullet.Draw(spriteBatch);
            base.Draw(spriteBatch);
        }
    }
}
