using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// The meter shown to the player for how much shield they have left
    /// </summary>
    public class ShieldBar
    {
        private Texture2D texture;
        private Vector2 shieldBarPosition;
        public float lifeRemaining;

        /// <summary>
        /// The shield bar
        /// </summary>
        /// <param name="texture">shield bar texture</param>
        public ShieldBar(Texture2D texture)
        {
            this.texture = texture;
            // Position.Y sits at the bottom edge of the bar, so with the origin below it the bar
            // grows upward.
            shieldBarPosition = new Vector2(1140, 125 + texture.Height);
            lifeRemaining = 100f;
        }

        /// <summary>
        /// Draw the life bar
        /// </summary>
        /// <param name="spriteBatch">spritebatch used for drawing</param>
        public void Draw(SpriteBatch spriteBatch)
        {
            // The height scales with lifeRemaining from 0 to 100. For example, 50 with a 200-pixel
            // texture gives 100 pixels.
            int height = (int)(texture.Height * (lifeRemaining / 100.0));

            spriteBatch.Draw(texture,
                new Rectangle((int)shieldBarPosition.X,
                              (int)shieldBarPosition.Y,
                              texture.Width,
                              height),
                new Rectangle(0,
                              (texture.Height) - height,
                              texture.Width,
                              height),
                Color.White, 0, new Vector2(0, height),
                SpriteEffects.None, 0);
        }
    }
}
