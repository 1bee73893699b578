/*
 * Creates a stationary 48x48 pickup with a looping idle animation, positioned by tile cell and
 * with a collision box inset one pixel on each side; it overrides no update, so it does not fall
 * like the health pickup.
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
    /// A pickup that gives the player the machine gun
    /// </summary>
    public class MachinePowerUp : GameObject
    {
        /// <summary>
        /// Creates a MachinePowerUp
        /// </summary>
        public MachinePowerUp(ContentManager content, int cellX, int cellY)
        {
            // Cell indexes become world pixels by multiplying by the tile size, e.g. cell (3, 2)
            // maps to (3 * Tile.Width, 2 * Tile.Height).
            worldLocation.X = Tile.Width * cellX;
            worldLocation.Y = Tile.Height * cellY;

            frameWidth = 48;
            frameHeight = 48;
            animations.Add("idle", new AnimationStrip(content.Load<Texture2D>("Textures\\HyperGunSprite"), 48, "idle"));
            animations["idle"].LoopAnimation = true;
            PlayAnimation("idle");

            drawDepth = 0.875f;
            alpha = 1.0f;

            CollisionRectangle = new Rectangle(1, 1, 46, 46);
            enabled = true;
        }
    }
}
