// Stand-in for the Xbox controller, a device: when no controller is connected it attaches SDL's
// virtual game controller, which MonoGame sees as a real one, and each frame copies keys into it:
// Enter to Start, the arrow keys to the D-pad, Space to A, and B, X and Y to the same buttons.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Red_Ring_Of_Death
{
    public class VirtualGamePad : GameComponent
    {
        const string sdl = "libSDL2-2.0.so.0";

        [DllImport(sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(sdl)]
        static extern void SDL_JoystickUpdate();

        /// <summary>
        /// SDL's game controller button numbers, in the order of the keys.
        /// </summary>
        static readonly Keys[] keys = { Keys.Space, Keys.B, Keys.X, Keys.Y, Keys.Enter,
            Keys.Up, Keys.Down, Keys.Left, Keys.Right };
        static readonly int[] buttons = { 0, 1, 2, 3, 6, 11, 12, 13, 14 };

        IntPtr joystick = IntPtr.Zero;

        public VirtualGamePad(Game game)
            : base(game)
        {
            // Runs before the screens, so a key and its button arrive in the same frame.
            UpdateOrder = -1;
        }

        public override void Update(GameTime gameTime)
        {
            if (joystick == IntPtr.Zero)
            {
                if (GamePad.GetState(PlayerIndex.One).IsConnected)
                    return;

                // Type 1 is a game controller: 6 axes, 15 buttons, 1 hat.
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 1));
            }

            KeyboardState keyboard = Keyboard.GetState();

            for (int i = 0; i < keys.Length; i++)
                SDL_JoystickSetVirtualButton(joystick, buttons[i], (byte)(keyboard.IsKeyDown(keys[i]) ? 1 : 0));

            SDL_JoystickUpdate();
        }
    }
}
