/*
 * A looping 96-pixel shield animation that is moved to a given position on each update, with
 * public overheat flag and timer fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    public class Shield : GameObject
    {
        public bool IsOverheating
        {
            get { return isOverheating; }
            set { isOverheating = value; }
        } bool isOverheating = false;

        public float overheatTimer = 0;
        public float overheatDuration = 3;

        public Shield(ContentManager content, Vector2 location)
        {
            animations.Add("on", new AnimationStrip(content.Load<Texture2D>("Textures\\Shield"), 96, "on"));

            animations["on"].LoopAnimation = true;
            animations["on"].FrameLength = 0.1f;

            frameHeight = 96;
            frameWidth = 96;
            
            CollisionRectangle = new Rectangle(1, 1, 94, 94);
            enabled = true;
            alpha = 1.0f;
            codeBasedBlocks = false;

            PlayAnimation("on");
        }

        /// <summary>
        /// This overload only moves the shield and steps its animation; it does not call
        /// GameObject's Update.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 worldLocation)
        {
            this.worldLocation = worldLocation;
            updateAnimation(gameTime);
        }
    }
}
