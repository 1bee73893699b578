/*
 * Creates a 48x48 looping health pickup placed directly at the given pixel coordinates, unlike the
 * cell-based pickups, and makes it fall by adding a fixed downward step to its velocity on every
 * update before the base update runs.
 */
#region Using Statements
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
    /// A falling pickup that restores the player's health
    /// </summary>
    public class LifePowerUp : GameObject
    {
        private Vector2 fallSpeed = new Vector2(0, 20);
        /// <summary>
        /// Creates a LifePowerUp
        /// </summary>
        public LifePowerUp(ContentManager content, int locationX, int locationY)
        {
            worldLocation.X = locationX;
            worldLocation.Y = locationY;

            frameWidth = 48;
            frameHeight = 48;
            animations.Add("idle", new AnimationStrip(content.Load<Texture2D>("Textures\\HealthUp"), 48, "idle"));
            animations["idle"].LoopAnimation = true;
            PlayAnimation("idle");

            drawDepth = 0.875f;
            alpha = 1.0f;

            // The collision box is inset by one pixel on each side of the 48x48 frame.
            CollisionRectangle = new Rectangle(1, 1, 46, 46);
            codeBasedBlocks = false;

            enabled = true;
        }

        public override void Update(GameTime gameTime)
        {
            // The step is added rather than assigned, so it builds on whatever velocity remains
            // from the previous frame.
            velocity += fallSpeed;
            base.Update(gameTime);
        }

    }
}
