using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Walks horizontally and reverses whenever an update leaves its position exactly unchanged.
    /// </summary>
    public class BigShamblers : GameObject
    {

        Vector2 fallSpeed = new Vector2(0.0f, 20.0f);
        float walkSpeed = 90.0f;
        bool facingRight = true; // default facing direction, to be facing right
        public int hitPoints; // amount of hitpoints

        public float WalkSpeed
        {
            get
            {
                return walkSpeed;
            }
            set
            {
                walkSpeed = value;
            }
        }
        public BigShamblers(ContentManager content, int cellX, int cellY)
        {
            // set the animation 
            animations.Add("run", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\BigShambler"), 96, "run"));
            animations["run"].LoopAnimation = true; // loops the animation
            animations["run"].FrameLength = 0.05f;   // Frame delay
            frameHeight = 96; // height of frame
            frameWidth = 96; // width of frame
            CollisionRectangle = new Rectangle(7, 7, 82, 82); // collision detection
            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height); // worldlocation 
            enabled = true;  // turns the entity on
            
            //If true, the NPCs will use code to avoid falling into holes
            //If false, you will have to place extra blocks directly below the hole to block it
            codeBasedBlocks = true;

            //Properties for flyer only
            //The Flying NPCs will ignore gravity and might "sin" when hovering
            flyer = false; // it is not a flyer
            alpha = 1.0f; // alpha transition of transparency
            PlayAnimation("run");
            hitPoints = 2;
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

            // Exact equality on both axes: if blocked sideways but still moving vertically, it
            // does not turn.
            if (previousLocation == worldLocation)
                facingRight = !facingRight;


        }
      


    
    }
}
