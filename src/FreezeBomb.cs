using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// A falling freeze-bomb pickup. Gravity is applied each frame, and IsActive controls collision
    /// checks.
    /// </summary>
    public class FreezeBomb : GameObject
    {
        // Velocity the bomb falls at
        Vector2 fallSpeed = new Vector2(0,20);

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }
        // determines if collision detection should occur
        bool isActive = false;

                /// <summary>
        /// Constructs a new bomb.
        /// </summary>
        /// <param name="content">Game content.</param>
        /// <param name="locationX">The objects x location.</param>
        /// <param name="locationY">The objects y location.</param>
        public FreezeBomb(ContentManager content, int locationX, int locationY)
        {
            worldLocation.X = locationX;
            worldLocation.Y = locationY;
            // set the width and height
            frameWidth = 48;
            frameHeight = 48;

            animations.Add("idle",
                new AnimationStrip(content.Load<Texture2D>(
                "Textures\\FreezeBombSprite"), 48, "idle"));
            animations["idle"].LoopAnimation = true;
            PlayAnimation("idle");
            drawDepth = 0.875f;
            alpha = 1.0f;

            // The collision box is inset by 1 pixel on each side of the 48x48 frame.
            CollisionRectangle = new Rectangle(1, 1, 46, 46);

            // read in block locations from a file
            codeBasedBlocks = false;

            enabled = true;
        }

        /// <summary>
        /// update the bomb
        /// </summary>
        /// <param name="gameTime">game time</param>
        public override void Update(GameTime gameTime)
        {
            // change the velocity
            velocity += fallSpeed;
            // call update in parent class
            base.Update(gameTime);
        }



    }
}
