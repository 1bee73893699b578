/*
 * A spinning collectible is placed on a tile cell, with a looping 48-pixel animation. Its
 * collision box is inset 2 pixels on every side of its 48x48 frame. Unlike the beam and the
 * bomber, it sets codeBasedBlocks to true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TileEngine;

namespace Red_Ring_Of_Death
{
    public class Coin : GameObject
    {
        
        public Coin(ContentManager content, int cellX, int cellY)
        {
            animations.Add("spin", new AnimationStrip(content.Load<Texture2D>(@"Textures\Coin"), 48, "spin"));
            animations["spin"].LoopAnimation = true;
            animations["spin"].FrameLength = 0.1f;

            frameHeight = 48;
            frameWidth = 48;
            CollisionRectangle = new Rectangle(2, 2, 44, 44);

            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);

            enabled = true;
            
            alpha = 1.0f;
            codeBasedBlocks = true;
            flyer = false;

            PlayAnimation("spin");
        }
       
    }
}
