/*
 * An enemy waits at its spawn cell and keeps track of the tile it occupies. A caller passes the
 * player's tile coordinates to calculateReleasePoint, and once the player is below it and inside a
 * narrow cone, the enemy drops straight down at a fixed speed. Update refreshes the tile position
 * only while the enemy is unreleased, so the cone test always uses its current cell. Nothing here
 * clears Released, so the drop cannot be undone.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using TileEngine;

namespace Red_Ring_Of_Death
{
    public class Bombers : GameObject
    {
        public int verticalPosition;
        public int horizontalPosition;

        public bool Released = false;

        public Bombers(ContentManager content, int cellX, int cellY)
        {
            animations.Add("idle", new AnimationStrip(content.Load<Texture2D>(@"Textures\Enemies\Bomber"), 48, "run"));
            animations["idle"].LoopAnimation = true;
            animations["idle"].FrameLength = 0.1f;

            frameHeight = 48;
            frameWidth = 48;
            CollisionRectangle = new Rectangle(16, 1, 16, 46);

            worldLocation = new Vector2(cellX * Tile.Width, cellY * Tile.Height);

            enabled = true;
            
            codeBasedBlocks = false;
            flyer = false;

            alpha = 1.0f;

            PlayAnimation("idle");
        }

        public override void Update(GameTime gameTime)
        {
            if (!Released)
            {
                verticalPosition = calculateVerticalLocation();
                horizontalPosition = calculateHorizontalLocation();
            }
            else
            {
                // After release the vertical velocity is set to 560 every frame, and the tile
                // position stops updating.
                velocity.Y = 560;
            }
            base.Update(gameTime);
        }
        private int calculateVerticalLocation()
        {
            return TileMap.GetCellByPixelY((int)worldLocation.Y);
        }

        private int calculateHorizontalLocation()
        {
            return TileMap.GetCellByPixelX((int)worldLocation.X);
        }

        public void calculateReleasePoint(int playerPosX, int playerPosY)
        {
            // This is negative when the player is above the bomber, and the check below skips that
            // case.
            int playerverticalTiles = playerPosY - verticalPosition;
            // The gap counts on either side of the bomber.
            int playerhorizontalTiles = Math.Abs(horizontalPosition - playerPosX);

            if (playerPosY >= verticalPosition)
            {
                // With the bomber at row 2, column 10 and the player at row 8, column 12, the
                // vertical gap is 6 and the horizontal gap is 2, so 2*2 = 4 <= 6 releases it. At
                // column 14 the gap of 4 gives 8 > 6, and the bomber keeps waiting.
                if (playerhorizontalTiles * 2 <= playerverticalTiles)
                {
                    Released = true;
                }
            }
        }
    }
}
