using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;



namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Holds this frame's and last frame's device states so a new press can be told from a held
    /// one. Update must run exactly once per frame before any query; a second call makes both
    /// states equal and new presses are missed.
    /// </summary>
    public static class InputManager
    {
        // you define both lastpad,etc, and controller,etc, so you can keep track of the current & the last state
        public static GamePadState GamePadState;
        public static KeyboardState KeyboardState;
        public static GamePadState LastGamePadState;
        public static KeyboardState LastKeyboardState;

        /// <summary>
        /// This is called every frame to manage the states of input devices.
        /// </summary>
        public static void Update()
        {
            // the current is set to the previous, since it will be updated to the new one
            LastGamePadState = GamePadState;
            LastKeyboardState = KeyboardState;

            // new is set to current,  
            GamePadState = GamePad.GetState(IntroScreen.playerIndex);
            KeyboardState = Keyboard.GetState();

        }

        /// <summary>
        /// Returns true if only on initial press of the game pad button.
        /// </summary>
        public static bool IsNewButtonPress(Buttons button)
        {
            // True for a single frame per press.
            return (GamePadState.IsButtonDown(button)
                && LastGamePadState.IsButtonUp(button));
        }

        /// <summary>
        /// Returns true if only on initial press of the key.
        /// </summary>
        public static bool IsNewKeyPress(Keys key)
        {
            return (KeyboardState.IsKeyDown(key)
                && LastKeyboardState.IsKeyUp(key));
        }

        /// <summary>
        /// A held down check for the game pad button.
        /// </summary>
        public static bool IsButtonDown(Buttons button)
        {
            return GamePadState.IsButtonDown(button);
        }

        public static bool IsKeyDown(Keys key)
        {
            return KeyboardState.IsKeyDown(key);
        }
    }
}
