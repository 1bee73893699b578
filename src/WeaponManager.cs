/*
 * Holds the player's weapon state in static fields: the active weapon type, its remaining time,
 * the fire cooldown, and every live player bullet. FireWeapon adds one shot, or a fan of three at
 * plus and minus 15 degrees for Spread, then restarts the cooldown. Update advances the cooldown,
 * counts down a non-Normal weapon until it falls back to Normal, and updates all bullets.
 * FireWeapon does not consult CanFireWeapon itself, so the cooldown holds only where callers test
 * it first.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace Red_Ring_Of_Death
{
    public static class WeaponManager
    {
        public enum WeaponType
        {
            Normal,
            Spread,
            Machine,
        }

        public static WeaponType CurrentWeaponType = WeaponType.Normal;
        public static List<Bullet> Shots = new List<Bullet>();
        public static float WeaponSpeed = 1200.0f;

        private static float shotTimer = 0;
        private static float shotMinTimer = 0.35f;
        private static float machineMinTimer = 0.09f;

        /// <summary>
        /// Machine shots wait 0.09 s and the others wait 0.35 s. Switching type during a cooldown
        /// changes the threshold at once.
        /// </summary>
        public static float WeaponFireDelay
        {
            get
            {
                if (CurrentWeaponType == WeaponType.Machine)
                {
                    return machineMinTimer;
                }
                return shotMinTimer;
            }
        }

        public static bool CanFireWeapon { get { return shotTimer >= WeaponFireDelay; } }

        public static Texture2D BulletTexture;

        public static float weaponTimeRemaining = 0f;
        public static float weaponTimeDefault = 20f;
        private static float spreadWeaponSplitAngle = 15f;

        /// <summary>
        /// Resets only the weapon type and its timer; shotTimer and Shots keep their values.
        /// </summary>
        public static void Initialize()
        {
            CurrentWeaponType = WeaponType.Normal;
            weaponTimeRemaining = 0f;
        }

        private static void AddShot(Vector2 location, Vector2 velocity)
        {
            Bullet newShot = new Bullet(BulletTexture, 32, "fire", location, velocity, 1200.0f, 280.0f);
            newShot.RotateTo(velocity);
            Shots.Add(newShot);
        }

        private static void checkWeaponUpgradeExpire(float elapsed)
        {
            // A Normal weapon never counts down. For example, 20 s remaining with 0.016 s frames
            // expires after about 1250 frames.
            if (CurrentWeaponType != WeaponType.Normal)
            {
                weaponTimeRemaining -= elapsed;
                if (weaponTimeRemaining <= 0.0f)
                {
                    CurrentWeaponType = WeaponType.Normal;
                }
            }
        }

        public static void FireWeapon(Vector2 location, Vector2 velocity)
        {
            switch (CurrentWeaponType)
            {
                case WeaponType.Normal:
                    AddShot(location, velocity);
                    SoundManager.PlayCue("Tank Shot 2");
                    break;
                case WeaponType.Spread:
                    AddShot(location, velocity);
                    // Calculate angle of original shot
                    float originalAngle = (float)Math.Atan2(velocity.Y, velocity.X);
                    // Calculate radian angle of spread split
                    float spreadAngle = MathHelper.ToRadians(spreadWeaponSplitAngle);
                    // Shoot at +/- angle
                    AddShot(location, new Vector2((float)Math.Cos(originalAngle - spreadAngle), (float)Math.Sin(originalAngle - spreadAngle)) * velocity.Length());
                    AddShot(location, new Vector2((float)Math.Cos(originalAngle + spreadAngle), (float)Math.Sin(originalAngle + spreadAngle)) * velocity.Length());
                    SoundManager.PlayCue("Tank Shot 2");
                    break;
                case WeaponType.Machine:
                    AddShot(location, velocity);
                    SoundManager.PlayCue("Tank Shot 2");
                    break;
            }
            // The cooldown is reset once per call for every type, so a three-shot Spread volley
            // counts as one firing.
            shotTimer = 0.0f;
        }

        public static void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            shotTimer += elapsed;
            checkWeaponUpgradeExpire(elapsed);
            // Iterates from the last bullet to the first, updating each one.
            for (int i = Shots.Count - 1; i >= 0; i--)
                Shots[i].Update(gameTime);
        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            foreach (Bullet bullet in Shots)
                bullet.Draw(spriteBatch);
        }
    }
}
