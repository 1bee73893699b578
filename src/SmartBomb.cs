/*
 * Drives a bomb that falls from above. The constructor places it at the given world coordinates
 * with a looping idle animation and a 46 × 46 collision box inset by one pixel inside its 48 × 48
 * frame. Each Update adds fallSpeed to velocity before GameObject's update runs. IsActive is a
 * separate flag from enabled and starts false.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// projectile that falls down from above.
    /// </summary>
    public class SmartBomb: GameObject
    {
        public bool IsActive { get { return isActive; } set { isActive = value; } }
        Vector2 fallSpeed = new Vector2(0, 20);
        bool isActive = false;

        public SmartBomb(ContentManager content, int locationX, int locationY)
        {
            worldLocation.X = locationX;
            worldLocation.Y = locationY;

            frameWidth = 48;
            frameHeight = 48;

            animations.Add("idle", new AnimationStrip(
                content.Load<Texture2D>(@"Textures\SmartBombSprite"), 
                48, "idle"));
            animations["idle"].LoopAnimation = true;

            PlayAnimation("idle");

            drawDepth = 0.875f;
            alpha = 1.0f;

            CollisionRectangle = new Rectangle(1, 1, 46, 46);
            codeBasedBlocks = false;

            enabled = true;
        }

        public override void Update(GameTime gameTime)
        {
            
                // Adding rather than setting velocity makes the bomb speed up: unless something
                // else resets velocity, Y velocity grows by 20 per call, so after 3 calls it is 60
                // higher.
                velocity += fallSpeed;
            
            base.Update(gameTime);

        }
    }
}
