/*
 * Draws a horizontally scrolling two-layer backdrop that is stacked four tiles tall. Update
 * advances the offsets of the two layers at different speeds, and their property setters wrap each
 * offset back into the range 0 to backgroundWidth. Draw reads those offsets. It first paints the
 * base layer opaquely, then multiplies the parallax layer over it with a custom blend state.
 * Vertical placement follows the camera through Camera.WorldYToScreen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using TileEngine;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Scrolling background with two parallax layers!
    /// </summary>
    public class Background
    {
        public float BackgroundOffset
        {
            get { return backgroundOffset; }
            // The wrap corrects by a single width only, which is enough for the small per-frame
            // steps Update makes. For example, 1280 + 1 = 1281 wraps to 1.
            set
            {
                backgroundOffset = value;
                if (backgroundOffset < 0)
                {
                    backgroundOffset += backgroundWidth;
                }
                if (backgroundOffset > backgroundWidth)
                {
                    backgroundOffset -= backgroundWidth;
                }
            }
        }
        public float ParallexOffset
        {
            get { return parallexOffset; }
            set
            {
                parallexOffset = value;
                if (parallexOffset < 0)
                {
                    parallexOffset += backgroundWidth;
                }
                if (parallexOffset > backgroundWidth)
                {
                    parallexOffset -= backgroundWidth;
                }
            }
        }
        Texture2D background;
        Texture2D parallex;

        int viewportWidth = 1280;
        int viewportHeight = 720;
        /// <summary>
        /// The 1280 texture width matches viewportWidth. This makes backgroundWidth - viewportWidth
        /// zero, so the seam copy in Draw appears whenever the offset is positive.
        /// </summary>
        int backgroundWidth = 1280;

        float backgroundOffset;
        float parallexOffset;

        public Background(ContentManager content,string bg,string parall)
        {
            background = content.Load<Texture2D>(bg);
            parallex = content.Load<Texture2D>(parall);
            backgroundOffset = 0;
            parallexOffset = 0;
        }
        public void Update()
        {
            // The parallax layer moves three times as fast as the base layer, which gives the
            // depth effect.
            BackgroundOffset += 1;
            ParallexOffset += 3;
        }
        public void Draw(SpriteBatch sb,GraphicsDevice gd)
        {
            sb.Begin();
            // i takes the values 0, 720, 1440 and 2160, giving four tiles stacked in world space.
            for (int i = 0; i < viewportHeight * 4; i += viewportHeight)
            {
                sb.Draw(background, new Rectangle(-1 * (int)backgroundOffset, (int)Camera.WorldYToScreen(new Vector2(0, i)), backgroundWidth, viewportHeight), Color.White);
                // The first copy leaves a gap on the right. With an offset of 300, it spans -300
                // to 980, and this copy fills 980 to 2260.
                if (backgroundOffset > backgroundWidth - viewportWidth)
                {
                    sb.Draw(background, new Rectangle((-1 * (int)backgroundOffset) + backgroundWidth, (int)Camera.WorldYToScreen(new Vector2(0, i)), backgroundWidth, viewportHeight), Color.White);
                }
            }
            sb.End();
            // Immediate mode sends each draw straight to the device, so the blend state assigned
            // after Begin is the one these draws use.
            sb.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);
            BlendState blendState = new BlendState();
            // Destination is SourceColor and source is DestinationColor, so each output pixel is 2
            // × src × dst. This tints the base layer multiplicatively.
            blendState.ColorSourceBlend = Blend.DestinationColor;
            blendState.ColorDestinationBlend = Blend.SourceColor;
            blendState.BlendFactor = new Color(0, 0, 0, 255);
            gd.BlendState = blendState;
            for (int i = 0; i < viewportHeight * 4; i += viewportHeight)
            {
                sb.Draw(parallex, new Rectangle(-1 * (int)parallexOffset, (int)Camera.WorldYToScreen(new Vector2(0, i)), backgroundWidth, viewportHeight), Color.White);
                if (parallexOffset > backgroundWidth - viewportWidth)
                {
                    sb.Draw(parallex, new Rectangle((-1 * (int)parallexOffset) + backgroundWidth, (int)Camera.WorldYToScreen(new Vector2(0, i)), backgroundWidth, viewportHeight), Color.White);
                }
                // On levels other than 1, 2, 3, 13 and 14, the layer is blended a second time,
                // which compounds the tint.
                if (LevelManager.CurrentLevel != 1 && LevelManager.CurrentLevel != 2 && LevelManager.CurrentLevel != 3 && LevelManager.CurrentLevel != 13 && LevelManager.CurrentLevel != 14)
                {
                    sb.Draw(parallex, new Rectangle(-1 * (int)parallexOffset, (int)Camera.WorldYToScreen(new Vector2(0, i)), backgroundWidth, viewportHeight), Color.White);
                    if (parallexOffset > backgroundWidth - viewportWidth)
                    {
                        sb.Draw(parallex, new Rectangle((-1 * (int)parallexOffset) + backgroundWidth, (int)Camera.WorldYToScreen(new Vector2(0, i)), backgroundWidth, viewportHeight), Color.White);
                    }
                }
            }
            sb.End();
        }
    }
}
