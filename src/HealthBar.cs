using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Red_Ring_Of_Death
{
    public class HealthBar
    {
        Texture2D texture;
        public float currentHealth;
        Vector2 healthBarPosition;

        public HealthBar(Texture2D texture)
        {
            this.texture = texture;
            // The bar is placed one texture height below y = 125, and the draw origin below moves
            // it back up by the filled height, so it grows upward.
            healthBarPosition = new Vector2(1060f, 125 + texture.Height);
            currentHealth = 100;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The filled height is a share of the texture height; at 50 health a 200-pixel texture
            // shows 100 pixels.
            int currentHealthHeight = (int)(texture.Height * (currentHealth / 100d));
            // The source rectangle takes the bottom currentHealthHeight rows, so the bar empties
            // from the top.
            spriteBatch.Draw(texture, new Rectangle((int)healthBarPosition.X, (int)healthBarPosition.Y, texture.Width, currentHealthHeight), new Rectangle(0, texture.Height - currentHealthHeight, texture.Width, currentHealthHeight),
                Color.White, 0f, new Vector2(0, currentHealthHeight), SpriteEffects.None, 0);
        }
    }
}
