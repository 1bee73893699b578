/*
 * Declares an empty class whose constructor does nothing; it holds no fields and adds no
 * behaviour.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using TileEngine;
namespace Red_Ring_Of_Death
{
    class Harmful
    {
        public Harmful()
        {
        }
    }
}
