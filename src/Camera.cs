/*
 * Holds one shared camera in static state: Position is clamped when it is assigned, ViewPort is
 * built from it, and the conversion methods subtract it to turn world coordinates into screen
 * coordinates. ViewPortWidth, ViewPortHeight and WorldRectangle should be set before Position is
 * assigned.
 */
using Microsoft.Xna.Framework;

namespace TileEngine
{
    /// <summary>
    /// The view onto the world. Position is kept so that the view never leaves WorldRectangle.
    /// </summary>
    public static class Camera
    {
        #region Declarations
        private static Vector2 position = Vector2.Zero;
        private static Rectangle worldRectangle = new Rectangle(0, 0, 0, 0);
        #endregion

        #region Properties
        public static int ViewPortWidth;
        public static int ViewPortHeight;

        public static Rectangle WorldRectangle
        {
            get { return worldRectangle; }
            set { worldRectangle = value; }
        }

        public static Vector2 Position
        {
            get { return position; }
            set
            {
                // The upper limit is the world width less the view width, so with a
                // 2400-pixel-wide world and an 800-pixel view, an X of 2000 becomes 1600. Clamping
                // happens only here, so changing WorldRectangle or the view size later does not
                // move a position that is already set.
                position = new Vector2(
                    MathHelper.Clamp(value.X, worldRectangle.X, worldRectangle.Width - ViewPortWidth),
                    MathHelper.Clamp(value.Y, worldRectangle.Y, worldRectangle.Height - ViewPortHeight));
            }
        }

        public static Rectangle ViewPort
        {
            get
            {
                return new Rectangle((int)position.X, (int)position.Y, ViewPortWidth, ViewPortHeight);
            }
        }
        #endregion

        #region Public Methods
        public static void Move(Vector2 offset)
        {
            // Goes through the Position setter, so a move is clamped too.
            Position += offset;
        }

        public static bool ObjectIsVisible(Rectangle bounds)
        {
            return ViewPort.Intersects(bounds);
        }

        public static Vector2 WorldToScreen(Vector2 worldLocation)
        {
            return worldLocation - position;
        }

        public static float WorldXToScreen(Vector2 worldLocation)
        {
            return worldLocation.X - position.X;
        }

        public static float WorldYToScreen(Vector2 worldLocation)
        {
            return worldLocation.Y - position.Y;
        }
        #endregion
    }
}
