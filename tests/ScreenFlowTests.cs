/*
 * Walks the menu screens with keyboard presses through the shared fixture. It checks that each
 * main-menu entry opens its screen and B returns to the main menu, that Exit requests the game's
 * end, that Y turns the controls screen's pages, and that pausing a level freezes it, resumes it,
 * or quits to the menu. Entries are picked by position with select, so any change in menu order
 * changes which screens these tests reach. Private fields are read by reflection to observe what
 * key presses alone don't show.
 */
using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class ScreenFlowTests
    {
        readonly GameFixture game;

        public ScreenFlowTests(GameFixture fixture)
        {
            game = fixture;
        }

        /// <summary>
        /// Moves the cursor down the given number of entries from where it stands and confirms with
        /// Enter; select(0) picks the current entry.
        /// </summary>
        void select(int downs)
        {
            for (int i = 0; i < downs; i++)
                game.Press(Keys.Down);
            game.Press(Keys.Enter);
        }

        [Fact]
        public void EveryMenuEntryOpensItsScreenAndBReturnsToTheMainMenu()
        {
            game.MainMenu();

            // Because select(2) reaches Options right after coming back, the main menu's cursor
            // must be on its first entry again after each return.
            select(1);
            game.WaitFor<HighScoreScreen>();
            game.Press(Keys.B);
            game.WaitFor<MainMenuScreen>();

            select(2);
            game.WaitFor<OptionsScreen>();
            game.Press(Keys.B);
            game.WaitFor<MainMenuScreen>();

            select(3);
            ControlsScreen controls = game.WaitFor<ControlsScreen>();
            // The screen opens on the controls page, and each Y flips the private showControls
            // flag.
            FieldInfo showControls = typeof(ControlsScreen).GetField("showControls", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)showControls.GetValue(controls));
            game.Press(Keys.Y);
            Assert.False((bool)showControls.GetValue(controls));
            game.Press(Keys.Y);
            Assert.True((bool)showControls.GetValue(controls));
            game.Press(Keys.B);
            game.WaitFor<MainMenuScreen>();

            // Up from the first entry wraps to Exit, and once more lands on Credits.
            game.Press(Keys.Up);
            // The second Up lands on the entry just above Exit, which is Credits.
            game.Press(Keys.Up);
            game.Press(Keys.Enter);
            game.WaitFor<CreditsScreen>();
            game.Press(Keys.B);
            game.WaitFor<MainMenuScreen>();

            // Of the menus shown, only the one left on screen still listens for a sign-out.
            Delegate signedOut = (Delegate)typeof(SignedInGamer).GetField("SignedOut", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            // SignedOut is SignedInGamer's private static event field. Exactly one of its handlers
            // may belong to a MainMenuScreen, so each menu closed along the way must have
            // unsubscribed.
            Assert.Single(signedOut.GetInvocationList(), d => d.Target is MainMenuScreen);
        }

        [Fact]
        public void ExitOnTheMainMenuEndsTheGame()
        {
            game.MainMenu();

            // Up from the first entry wraps to Exit.
            game.Press(Keys.Up);
            game.Press(Keys.Enter);

            // Reading Game's private _shouldExit flag shows that an exit was requested without the
            // fixture's window closing.
            FieldInfo shouldExit = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True((bool)shouldExit.GetValue(game.Game));
            // The run's other tests go on with the same game.
            shouldExit.SetValue(game.Game, false);
        }

        [Fact]
        public void TheObjectivesPageTurnsTheCoin()
        {
            // Show returns the screen, so its private Coin animation strip can be read after Y
            // turns to the objectives page.
            ControlsScreen controls = game.Show(new ControlsScreen());
            game.Press(Keys.Y);
            AnimationStrip coin = (AnimationStrip)typeof(ControlsScreen)
                .GetField("Coin", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controls);
            // A different frame rectangle five frames later shows that the coin's animation
            // advances.
            Rectangle first = coin.FrameRectangle;

            game.Frames(5);

            Assert.NotEqual(first, coin.FrameRectangle);
        }

        [Fact]
        public void PlayPausesOverTheFrozenLevelResumesAndGoesBackToTheMenu()
        {
            GameplayScreen level = game.Play();
            game.Frames(30);

            // With the keyboard alone and no gamepad at all, the level plays on.
            InputManager.LastGamePadState = InputManager.GamePadState = new GamePadState();
            // One update is made with no gamepad connected at all; the level must stay on top, so
            // a missing pad does not pause it.
            level.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(1 / 60.0)), false, false);
            Assert.Same(level, game.Top<GameScreen>());

            game.Press(Keys.Escape);
            game.WaitFor<PauseMenuScreen>();
            // While the pause menu is up, the tank's position must not change over 30 frames, even
            // though the level stays in the screen list and is not hidden.
            Vector2 frozen = LevelManager.player.WorldLocation;
            game.Frames(30);
            Assert.Equal(frozen, LevelManager.player.WorldLocation);
            Assert.Contains(level, game.Screens.GetScreens());
            Assert.NotEqual(ScreenState.Hidden, level.ScreenState);

            // Enter picks the pause menu's first entry, which resumes play; 40 frames let the menu
            // go and the tank move again.
            game.Press(Keys.Enter);
            game.Frames(40);
            Assert.Same(level, game.Top<GameplayScreen>());
            Assert.True(level.IsActive);
            Assert.NotEqual(frozen, LevelManager.player.WorldLocation);

            game.Press(Keys.Escape);
            game.WaitFor<PauseMenuScreen>();
            // The pause menu's second entry returns to the main menu and removes the level from
            // the screen list.
            select(1);
            game.WaitFor<MainMenuScreen>();
            Assert.DoesNotContain(level, game.Screens.GetScreens());
        }
    }
}
