/*
 * An enemy that runs left at a constant speed while falling. The constructor sets up a looping
 * 96-pixel run animation and places the enemy at a tile cell. Update rebuilds the velocity each
 * frame and then hands over to GameObject's update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TileEngine;

namespace Red_Ring_Of_Death
{
    public class Runners : GameObject
    {
        Vector2 fallSpeed = new Vector2(0, 20);
        float walkSpeed = 360;

        public Runners(ContentManager content, int cellX, int cellY)
        {
            animations.Add("run", new AnimationStrip(content.Load<Texture2D>("Textures\\Enemies\\Runner"), 96, "run"));

            animations["run"].LoopAnimation = true;
            animations["run"].FrameLength = 0.05f;

            frameHeight = 96;
            frameWidth = 96;

            CollisionRectangle = new Rectangle(16, 4, 64, 88);

            // Cell coordinates become pixels by multiplying by the tile size.
            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);
            enabled = true;
            codeBasedBlocks = true;
            flyer = false;
            alpha = 1.0f;

            PlayAnimation("run");
        }

        public override void Update(GameTime gameTime)
        {
            // Horizontal speed is reset every update, but vertical speed carries over, so adding
            // fallSpeed builds it up by 20 each time.
            velocity = new Vector2(0, velocity.Y);

            Vector2 movement = new Vector2(-1, 0);

            flipped = true;
            
            movement *= walkSpeed;
            velocity += movement;
            velocity += fallSpeed;

            base.Update(gameTime);
        }
    }
}
