/*
 * Plays a frame animation from one texture laid out as a horizontal row of equal-width frames,
 * each as tall as the texture. Update adds up elapsed game time and moves on one frame whenever
 * the total reaches FrameLength. At the end it either wraps to the first frame or, when
 * LoopAnimation is false, holds the last frame and sets FinishedPlaying. Play rewinds to frame 0
 * and clears that flag, so a non-looping strip needs it before replaying. Draw cuts the current
 * frame out with FrameRectangle and draws it with the stored Rotation.
 */
using System;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Red_Ring_Of_Death
{
    public class AnimationStrip  // for idle , running , jumping, etc.
    {
        protected Texture2D texture; // texture of the character
        /// <summary>
        /// Must be positive, because FrameCount divides the texture width by it.
        /// </summary>
        private int frameWidth;
        private int frameHeight;
        private Vector2 worldLocation;
        private int currentFrame;
        /// <summary>
        /// Seconds gathered toward the next frame change.
        /// </summary>
        private float frameTimer = 0.0f;
        private float frameDelay = 0.05f;
        private string name;
        private string nextAnimation;
        private bool loopAnimation = true;
        private bool finishedPlaying = false;
        private float rotation = 0f;
        public Vector2 location;

        public int FrameWidth
        {
            get { return frameWidth; }
            set
            {
                frameWidth = value;
            }
        }

        public int FrameHeight
        {
            get { return frameHeight; }
            set
            {
                frameHeight = value;
            }
        }

        public Texture2D Texture
        {
            get { return texture; }
            set { texture = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string NextAnimation
        {
            get { return nextAnimation; }
            set { nextAnimation = value; }
        }

        public bool LoopAnimation
        {
            get { return loopAnimation; }
            set { loopAnimation = value; }
        }

        public bool FinishedPlaying
        {
            get { return finishedPlaying; }
        }

        public int FrameCount
        {
            get
            {
                // Integer division drops a partial trailing frame: a 500-pixel strip with 96-pixel
                // frames gives 5 frames.
                return texture.Width / frameWidth;
            }
        }

        // the delay between frames
        public float FrameLength
        {
            get { return frameDelay; }
            set { frameDelay = value; }
        }

        // the source rectangle of the current frame within the texture strip
        public Rectangle FrameRectangle
        {
            get
            {
                // Frames sit side by side from the left edge, so frame 2 of a 96-wide strip starts
                // at X = 192.
                return new Rectangle(
                    currentFrame * frameWidth,
                    0,
                    frameWidth,
                    frameHeight);
            }
        }

        public Vector2 WorldLocation
        {
            get { return worldLocation; }
            set { worldLocation = value; }
        }

        public Rectangle WorldRectangle
        {
            get
            {
                return new Rectangle(
                    (int)worldLocation.X,
                    (int)worldLocation.Y,
                    frameWidth, frameHeight);
            }
        }

        // used for calculating the center of the player whatever position (x,y),since we use raw calculations,
        // explicit convert to center => worldlocation.X + frameWidth/2 etc.
        public Vector2 Center  
        {
            get
            {
                // frameWidth / 2 is integer division, so an odd width of 33 puts the center 16
                // pixels in.
                return new Vector2(worldLocation.X + frameWidth / 2, worldLocation.Y + frameHeight / 2);
            }
        }
        public float Rotation // used for rotation, wrapped to PI*2 approx 6.28f --> 360 degrees
        {
            get { return rotation; }
            // C#'s remainder keeps the sign, so 7.0 becomes about 0.717 and -7.0 becomes about
            // -0.717 rather than a positive angle.
            set { rotation = value % MathHelper.TwoPi;}
        }


        #region Constructors

        public AnimationStrip(Texture2D texture, int frameWidth, string name)
        {
            this.texture = texture;
            this.frameWidth = frameWidth;
            frameHeight = texture.Height;
            this.name = name;
        }



        #endregion

        public void Play() // plays the animation, set current frame to default
        {
            currentFrame = 0;
            finishedPlaying = false;
        }

        public void RotateTo(Vector2 direction)
        {
            // Atan2 gives the direction's angle in radians, between -PI and PI; (0, 1) yields
            // PI/2.
            Rotation = (float)Math.Atan2(direction.Y, direction.X);
        }

        public virtual void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            frameTimer += elapsed;

            // At most one frame advances per call, even if elapsed spans several delays, because
            // the timer is zeroed rather than reduced by frameDelay.
            if (frameTimer >= frameDelay)
            {
                currentFrame++;
                // Past the last frame: loop back to 0, or hold the last frame and mark the strip
                // finished; a finished strip keeps clamping on every later tick until Play is
                // called.
                if (currentFrame >= FrameCount)
                {
                    if (loopAnimation)
                        currentFrame = 0;
                    else
                    {
                        currentFrame = FrameCount - 1;
                        finishedPlaying = true;
                    }
                }
                frameTimer = 0.0f;
            }
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {


                // Drawn at the public location field, with the origin at the frame's top-left
                // corner, a white tint and layer depth 1.0.
                spriteBatch.Draw(
                       texture,
                       location,
                       FrameRectangle,
                       Color.White, Rotation, Vector2.Zero, 1.0f, SpriteEffects.None, 1.0f);
           
        }
    }
}
