using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Red_Ring_Of_Death;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    /// <summary>
    /// One Game1 for the whole run, built as Program builds it (with the controller stand-in).
    /// Keys reach it as real SDL key events; each frame pumps SDL's events and runs one update and
    /// draw of 1/60 s of game time, however long it takes on this machine.
    /// </summary>
    public class GameFixture : IDisposable
    {
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_PushEvent(byte[] sdlEvent);

        public readonly Game1 Game;
        public readonly ScreenManager Screens;
        public readonly string SaveFolder;
        readonly Action pumpEvents;
        readonly MethodInfo doUpdate = typeof(Microsoft.Xna.Framework.Game).GetMethod("DoUpdate", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly MethodInfo doDraw = typeof(Microsoft.Xna.Framework.Game).GetMethod("DoDraw", BindingFlags.NonPublic | BindingFlags.Instance);
        static readonly TimeSpan step = TimeSpan.FromSeconds(1 / 60.0);
        TimeSpan total;

        public GameFixture()
        {
            // Save files go to a folder of this run, not the user's.
            SaveFolder = Path.Combine(Path.GetTempPath(), "rrod-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveFolder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);

            Game = new Game1();
            Game.Components.Add(new VirtualGamePad(Game));
            Screens = Game.Components.OfType<ScreenManager>().Single();

            object platform = typeof(Microsoft.Xna.Framework.Game)
                .GetField("Platform", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
            MethodInfo runLoop = platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
            pumpEvents = () => runLoop.Invoke(platform, null);

            Game.RunOneFrame();
            Frames(1);
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                pumpEvents();
                total += step;
                GameTime time = new GameTime(total, step);
                doUpdate.Invoke(Game, new object[] { time });
                doDraw.Invoke(Game, new object[] { time });
            }
        }

        static int keyCode(Keys key)
        {
            switch (key)
            {
                case Keys.Enter: return 13;
                case Keys.Escape: return 27;
                case Keys.Space: return 32;
                case Keys.Right: return 0x4000004F;
                case Keys.Left: return 0x40000050;
                case Keys.Down: return 0x40000051;
                case Keys.Up: return 0x40000052;
                case Keys.NumPad6: return 0x4000005E;
                default: return char.ToLowerInvariant((char)key);
            }
        }

        void pushKey(Keys key, bool down)
        {
            byte[] sdlEvent = new byte[56];
            BitConverter.GetBytes(down ? 0x300 : 0x301).CopyTo(sdlEvent, 0);
            sdlEvent[12] = (byte)(down ? 1 : 0);
            BitConverter.GetBytes(keyCode(key)).CopyTo(sdlEvent, 20);
            SDL_PushEvent(sdlEvent);
        }

        /// <summary>
        /// Holds the key for the given frames, releases it, and runs one more frame.
        /// </summary>
        public void Hold(Keys key, int frames)
        {
            pushKey(key, true);
            Frames(frames);
            pushKey(key, false);
            Frames(1);
        }

        public void Press(Keys key)
        {
            Hold(key, 1);
        }

        /// <summary>
        /// From the intro, Start leads to the main menu.
        /// </summary>
        internal MainMenuScreen MainMenu()
        {
            Show(new IntroScreen());
            Press(Keys.Enter);
            return WaitFor<MainMenuScreen>();
        }

        /// <summary>
        /// The main menu's Play Game: level 1 of a new game, through the LoadingScreen.
        /// </summary>
        internal GameplayScreen Play()
        {
            MainMenu();
            Press(Keys.Enter);
            return WaitFor<GameplayScreen>();
        }

        public T Top<T>() where T : GameScreen
        {
            return Screens.GetScreens().Last() as T;
        }

        /// <summary>
        /// Runs frames until the topmost screen is a T and active, at most about ten seconds.
        /// </summary>
        public T WaitFor<T>() where T : GameScreen
        {
            for (int i = 0; i < 600; i++)
            {
                T screen = Top<T>();
                if (screen != null && screen.ScreenState == ScreenState.Active)
                    return screen;
                Frames(1);
            }
            throw new Xunit.Sdk.XunitException("no active " + typeof(T).Name + "; screens: " +
                string.Join(", ", Screens.GetScreens().Select(s => s.GetType().Name + " " + s.ScreenState)));
        }

        /// <summary>
        /// Runs frames until done is true, at most about ten seconds of game time.
        /// </summary>
        public void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 600 && !done(); i++)
                Frames(1);
            Assert.True(done());
        }

        /// <summary>
        /// Leaves only the given screen on the stack, loaded and not yet updated.
        /// </summary>
        public T Replace<T>(T screen) where T : GameScreen
        {
            foreach (GameScreen old in Screens.GetScreens())
                Screens.RemoveScreen(old);
            Screens.AddScreen(screen);
            return screen;
        }

        /// <summary>
        /// Leaves only the given screen on the stack and runs frames until it is active.
        /// </summary>
        public T Show<T>(T screen) where T : GameScreen
        {
            Replace(screen);
            return WaitFor<T>();
        }

        public void Dispose()
        {
            Game.Dispose();
            Directory.Delete(SaveFolder, true);
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
