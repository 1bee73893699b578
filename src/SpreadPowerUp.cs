/*
 * Creates a stationary pickup placed by tile cell, with a looping 48x48 animation that advances
 * every 0.15 seconds and a collision box smaller than its frame.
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
    /// A pickup that gives the player the spread gun
    /// </summary>
    public class SpreadPowerUp : GameObject
    {
        /// <summary>
        /// Creates a Spread powerup
        /// </summary>
        public SpreadPowerUp(ContentManager Content, int cellX, int cellY)
        { 
            worldLocation.X = Tile.Width * cellX;
            worldLocation.Y = Tile.Height * cellY;

            frameWidth = 48;
            frameHeight = 48;
            animations.Add("idle", new AnimationStrip(Content.Load<Texture2D>("Textures\\SpreadGunSprite"), 48, "idle"));
            animations["idle"].LoopAnimation = true;
            animations["idle"].FrameLength =  0.15f;

            PlayAnimation("idle");

            drawDepth = 0.875f;
            alpha = 1.0f;

            // The box starts 9 pixels in and 24 down and spans 30 by 24, covering only the lower
            // middle of the 48x48 frame, so contact registers only there.
            CollisionRectangle = new Rectangle(9, 24, 30, 24);
            enabled = true;
        }
    }
}
