using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// An animated projectile that moves by its own velocity and marks itself Expired once off
    /// camera; removing it is left to the owner.
    /// </summary>
    public class Bullet : AnimationStrip
    {
        Vector2 velocity;
        float maxSpeed;
        float drawDepth = 0.8f;
        protected Rectangle collisionRectangle;
        protected int CollisionRadius;
        public Rectangle CollisionRectangle
        {
            get
            {
                return new Rectangle(
                WorldRectangle.X + collisionRectangle.X,
                WorldRectangle.Y + collisionRectangle.Y,
                collisionRectangle.Width, collisionRectangle.Height);
            }
            set
            {
                collisionRectangle = value;
            }
        }
        public bool Expired = false;
        float momentumOffset;

        public bool IsCircleColliding(Vector2 otherCenter, float otherRadius)
        {
            if (Vector2.Distance(Center, otherCenter)
                < CollisionRadius + otherRadius)
                return true;
            else
                return false;
        }

        public Vector2 RelativeCenter
        {
            get
            {
                return new Vector2(FrameWidth / 2, FrameHeight / 2);
            }
        }
        public Bullet(Texture2D texture, int frameWidth, string name, Vector2 location, Vector2 velocity, float maxSpeed, float momentumOffset)
            : base(texture, frameWidth, name)
        {  
            this.velocity = velocity;
            WorldLocation = location;
            FrameWidth = frameWidth;
            // Frames are square, replacing the full texture height the base constructor set.
            FrameHeight = FrameWidth;
            this.maxSpeed = maxSpeed;
            this.momentumOffset = momentumOffset;
            CollisionRadius = 16;
            CollisionRectangle = new Rectangle(0, 8, 32, 16);    // inset 8 pixels at top and bottom
        }


        public override void Update(GameTime gameTime)
        {

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //If we're over max speed, decelerate
            if (velocity.Length() > maxSpeed)   // what is the X/Y velocity the projectile is going
            {
                // The projectile's momentumOffset is added to X before rescaling to maxSpeed: 0 for
                // enemy shots, so (-1000, 0) becomes (-900, 0) in the same direction. Afterwards the
                // length equals maxSpeed, so this runs once.
                Vector2 deceleration = new Vector2(velocity.X + momentumOffset, velocity.Y); // this value is added, per projectile
                deceleration.Normalize();
                velocity = deceleration * maxSpeed;
           
            }
            

            // Checked against the position before this frame's move.
            if (!Camera.ObjectIsVisible(WorldRectangle))            // if the object is not visible, mark it as expired
            {
                Expired = true;
            }

            base.Update(gameTime);

            //Update Position
            WorldLocation += velocity * elapsed;
        }
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Drawn at the center with the frame center as origin, so rotation pivots about the
            // middle.
            spriteBatch.Draw(texture, TileEngine.Camera.WorldToScreen(Center),FrameRectangle, Color.White, Rotation, RelativeCenter,1.0f,SpriteEffects.None, drawDepth);

        }
    }
}
