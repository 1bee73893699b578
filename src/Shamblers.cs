using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// The small walker: walks horizontally and reverses whenever an update leaves its position
    /// exactly unchanged. One shot kills it.
    /// </summary>
    public class Shamblers : GameObject
    {
        Vector2 fallSpeed = new Vector2(0.0f, 20.0f);
        float walkSpeed = 60.0f;
        bool facingRight = true; // default facing direction, to be facing right

        public Shamblers(ContentManager content, int cellX, int cellY)
        {
            // set the animation
            animations.Add("run", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\Shambler"), 48, "run"));
            animations["run"].LoopAnimation = true; // loops the animation
            animations["run"].FrameLength = 0.1f;   // Frame delay
            frameHeight = 48; // height of frame
            frameWidth = 48; // width of frame
            CollisionRectangle = new Rectangle(6, 6, 36, 42); // collision detection
            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height); // worldlocation
            enabled = true;  // turns the entity on

            //If true, the NPCs will use code to avoid falling into holes
            //If false, you will have to place extra blocks directly below the hole to block it
            codeBasedBlocks = true;

            flyer = false; // it is not a flyer
            alpha = 1.0f; // alpha transition of transparency
            PlayAnimation("run");
        }

        public override void Update(GameTime gameTime)
        {
            Vector2 previousLocation = worldLocation;
            // Horizontal speed is rebuilt every update; vertical speed carries over and fallSpeed
            // adds 20 to it each time.
            velocity = new Vector2(0, velocity.Y);
            Vector2 direction = new Vector2(-1, 0);
            flipped = true;
            if (facingRight)
            {
                direction = new Vector2(1, 0);
                flipped = false;
            }

            direction *= walkSpeed;
            velocity += direction;
            velocity += fallSpeed;
            base.Update(gameTime);

            if (previousLocation == worldLocation)
                facingRight = !facingRight;
        }
    }
}
