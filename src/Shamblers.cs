using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// The small walker: it sets off toward the tank, which always comes from the left, and turns
    /// back whenever an update leaves its position unchanged.
    /// </summary>
    public class Shamblers : GameObject
    {
        Vector2 fallSpeed = new Vector2(0.0f, 20.0f);
        float walkSpeed = 60.0f;
        bool facingLeft = true;

        public Shamblers(ContentManager content, int cellX, int cellY)
        {
            animations.Add("run", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\Shambler"), 48, "run"));
            animations["run"].LoopAnimation = true;
            animations["run"].FrameLength = 0.1f;

            frameHeight = 48;
            frameWidth = 48;
            CollisionRectangle = new Rectangle(6, 6, 36, 42);
            worldLocation = new Vector2(cellX * 48, cellY * 48);
            enabled = true;

            // Keeps the walker from stepping off ledges.
            codeBasedBlocks = true;
            flyer = false;
            alpha = 1.0f;
            PlayAnimation("run");
        }

        public override void Update(GameTime gameTime)
        {
            Vector2 previousLocation = worldLocation;

            velocity = new Vector2(facingLeft ? -walkSpeed : walkSpeed, velocity.Y);
            velocity += fallSpeed;
            // The sprite faces right unflipped.
            flipped = facingLeft;

            base.Update(gameTime);

            if (previousLocation == worldLocation)
                facingLeft = !facingLeft;
        }
    }
}
