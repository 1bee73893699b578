using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Base of every moving thing: an animated frame at a world location that moves by its
    /// velocity and is stopped by the map's solid cells.
    /// </summary>
    public class GameObject
    {
        #region Declarations
        protected Vector2 worldLocation;
        protected Vector2 velocity;
        protected int frameWidth;
        protected int frameHeight;

        protected bool enabled;
        protected float alpha = 1.0f;
        protected float drawDepth = 0.85f;
        protected float rotation = 0.0f;
        protected bool flipped = false;
        protected bool onGround = false;

        /// <summary>
        /// A walker with this set does not step off a ledge.
        /// </summary>
        protected bool codeBasedBlocks = true;
        /// <summary>
        /// A flyer ignores the map.
        /// </summary>
        protected bool flyer = false;
        protected bool beam = false;
        protected float verticalMomentumOffset = 0f;

        /// <summary>
        /// The movement made in the last update.
        /// </summary>
        protected Vector2 moveAmount;

        protected Rectangle collisionRectangle;

        protected Dictionary<string, AnimationStrip> animations = new Dictionary<string, AnimationStrip>();
        protected string currentAnimation;
        #endregion

        #region Properties
        public Vector2 WorldLocation
        {
            get { return worldLocation; }
            set { worldLocation = value; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public float Alpha
        {
            get { return alpha; }
            set { alpha = value; }
        }

        public int FrameWidth
        {
            get { return frameWidth; }
        }

        public int FrameHeight
        {
            get { return frameHeight; }
        }

        public Vector2 Center
        {
            get { return new Vector2(worldLocation.X + frameWidth / 2, worldLocation.Y + frameHeight / 2); }
        }

        public Vector2 RelativeCenter
        {
            get { return new Vector2(frameWidth / 2, frameHeight / 2); }
        }

        public Rectangle WorldRectangle
        {
            get { return new Rectangle((int)worldLocation.X, (int)worldLocation.Y, frameWidth, frameHeight); }
        }

        /// <summary>
        /// Set relative to the frame; read in world coordinates.
        /// </summary>
        public Rectangle CollisionRectangle
        {
            get
            {
                return new Rectangle((int)worldLocation.X + collisionRectangle.X,
                    (int)worldLocation.Y + collisionRectangle.Y,
                    collisionRectangle.Width, collisionRectangle.Height);
            }
            set { collisionRectangle = value; }
        }
        #endregion

        #region Helper Methods
        protected void updateAnimation(GameTime gameTime)
        {
            if (currentAnimation != null && animations.ContainsKey(currentAnimation))
            {
                // A strip that does not loop hands over to its NextAnimation once it has played.
                if (animations[currentAnimation].FinishedPlaying)
                    PlayAnimation(animations[currentAnimation].NextAnimation);
                else
                    animations[currentAnimation].Update(gameTime);
            }
        }

        /// <summary>
        /// True when any cell that the collision box would cover, moved by offset, is solid. The
        /// box is taken a hundredth of a pixel smaller, so a box resting flush on a cell is not in
        /// it.
        /// </summary>
        private bool isBlocked(Vector2 offset)
        {
            float left = worldLocation.X + collisionRectangle.X + offset.X + 0.01f;
            float top = worldLocation.Y + collisionRectangle.Y + offset.Y + 0.01f;
            float right = left + collisionRectangle.Width - 0.02f;
            float bottom = top + collisionRectangle.Height - 0.02f;

            for (int x = TileMap.GetCellByPixelX((int)Math.Floor(left)); x <= TileMap.GetCellByPixelX((int)Math.Floor(right)); x++)
            {
                for (int y = TileMap.GetCellByPixelY((int)Math.Floor(top)); y <= TileMap.GetCellByPixelY((int)Math.Floor(bottom)); y++)
                {
                    if (!TileMap.CellIsPassable(new Vector2(x, y)))
                        return true;
                }
            }
            return false;
        }

        private Vector2 horizontalCollisionTest(Vector2 move)
        {
            if (move.X == 0)
                return move;

            if (isBlocked(new Vector2(move.X, 0)))
            {
                move.X = 0;
            }
            else if (codeBasedBlocks && onGround)
            {
                // The cell under the leading bottom corner after the move: stop at the ledge.
                float leadingX = worldLocation.X + collisionRectangle.X + move.X +
                    (move.X > 0 ? collisionRectangle.Width - 1 : 0);
                float belowY = worldLocation.Y + collisionRectangle.Bottom + 1;

                if (TileMap.CellIsPassableByPixel(new Vector2(leadingX, belowY)))
                    move.X = 0;
            }
            return move;
        }

        private Vector2 verticalCollisionTest(Vector2 move)
        {
            onGround = false;

            if (move.Y == 0 || !isBlocked(move))
                return move;

            float bottom = worldLocation.Y + collisionRectangle.Bottom;
            float top = worldLocation.Y + collisionRectangle.Y;

            if (move.Y > 0)
            {
                // Landing: the box ends flush on top of the cell it would have entered. It only
                // stops the fall; a box already inside a cell is not lifted out of it.
                move.Y = Math.Max(0, TileMap.GetCellByPixelY((int)Math.Floor(bottom + move.Y - 0.01f)) * Tile.Height - bottom);
                onGround = true;
            }
            else
            {
                // A ceiling stops the rise at the bottom of the cell above.
                move.Y = (TileMap.GetCellByPixelY((int)Math.Floor(top + move.Y + 0.01f)) + 1) * Tile.Height - top;
            }
            velocity.Y = 0;
            return move;
        }
        #endregion

        #region Public Methods
        public void PlayAnimation(string name)
        {
            if (name != null && animations.ContainsKey(name))
            {
                currentAnimation = name;
                animations[name].Play();
            }
        }

        public void RotateTo(Vector2 direction)
        {
            rotation = (float)Math.Atan2(direction.Y, direction.X);
        }

        public virtual void Update(GameTime gameTime)
        {
            if (!enabled)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            updateAnimation(gameTime);

            Vector2 move = velocity * elapsed;

            if (!flyer)
            {
                move = horizontalCollisionTest(move);
                move = verticalCollisionTest(move);
            }

            Vector2 newPosition = worldLocation + move;

            // The whole frame stays inside the world.
            newPosition = new Vector2(
                MathHelper.Clamp(newPosition.X, Camera.WorldRectangle.X, Camera.WorldRectangle.Right - frameWidth),
                MathHelper.Clamp(newPosition.Y, Camera.WorldRectangle.Y, Camera.WorldRectangle.Bottom - frameHeight));

            moveAmount = newPosition - worldLocation;
            worldLocation = newPosition;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            if (!enabled || currentAnimation == null || !Camera.ObjectIsVisible(WorldRectangle))
                return;

            AnimationStrip strip = animations[currentAnimation];

            spriteBatch.Draw(strip.Texture,
                Camera.WorldToScreen(worldLocation) + RelativeCenter,
                strip.FrameRectangle,
                Color.White * alpha, rotation, RelativeCenter, 1.0f,
                flipped ? SpriteEffects.FlipHorizontally : SpriteEffects.None,
                drawDepth);
        }
        #endregion
    }
}
