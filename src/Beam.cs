/*
 * Builds a stationary beam placed on a tile cell, with a looping animation 48 pixels wide and a
 * collision box covering its whole 48x720 frame. It sets the beam flag and clears codeBasedBlocks
 * and flyer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TileEngine;

namespace Red_Ring_Of_Death
{
    public class Beam : GameObject
    {
        
        public Beam(ContentManager content, int cellX, int cellY)
        {
            animations.Add("idle", new AnimationStrip(content.Load<Texture2D>(@"Textures\EndLevelBeamSprite"), 48, "idle"));
            animations["idle"].LoopAnimation = true;
            animations["idle"].FrameLength = .1f;

            frameHeight = 720;
            frameWidth = 48;
            CollisionRectangle = new Rectangle(0, 0, 48, 720);

            // Cell coordinates become pixels by multiplying by the tile size, so with 48-pixel
            // tiles cell (3, 0) would land at (144, 0).
            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);

            enabled = true;
            
            codeBasedBlocks = false;
            flyer = false;
            beam = true;

            alpha = 1.0f;

            PlayAnimation("idle");
        }
       
    }
}
