/*
 * Follows the game's music and volume settings through one session in the shared fixture: which
 * cue plays on the intro, menu and level; how the Options screen steps the volumes; and how the
 * music pauses with the pause menu. The music and volume helpers read SoundManager's private cue
 * and audio engine by reflection. The same engine serves every screen, so the cue read after each
 * screen change is the one now playing.
 */
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class SoundManagerTests
    {
        readonly GameFixture game;

        public SoundManagerTests(GameFixture fixture)
        {
            game = fixture;
        }

        static Cue music()
        {
            return (Cue)typeof(SoundManager).GetField("music", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        }

        static float volume(string category)
        {
            // The engine is SoundManager's private static audioEngine; the category's volume is
            // the first element of AudioCategory's private _volume array.
            AudioEngine engine = (AudioEngine)typeof(SoundManager).GetField("audioEngine", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            object boxed = engine.GetCategory(category);
            float[] volumes = (float[])typeof(AudioCategory).GetField("_volume", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boxed);
            return volumes[0];
        }

        [Fact]
        public void TheMusicFollowsTheScreensAndOptionsSetTheVolumes()
        {
            game.Show(new IntroScreen());
            Assert.Equal("BG Hum", music().Name);

            game.Press(Keys.Enter);
            game.WaitFor<MainMenuScreen>();
            Assert.Equal("Menu", music().Name);

            game.Press(Keys.Down);
            game.Press(Keys.Down);
            game.Press(Keys.Enter);
            game.WaitFor<OptionsScreen>();
            // The Options cursor starts on the Default row, and each Left lowers it by 0.1, taking
            // 1 to 0.9.
            game.Press(Keys.Left);
            Assert.Equal(0.9f, volume("Default"), 3);
            game.Press(Keys.Down);
            // One row down is Music; two Lefts take it from 1 to 0.8. The two Rights then restore
            // 1, and Up and Right take Default from 0.9 back to 1.
            game.Press(Keys.Left);
            game.Press(Keys.Left);
            Assert.Equal(0.8f, volume("Music"), 3);
            game.Press(Keys.Right);
            game.Press(Keys.Right);
            game.Press(Keys.Up);
            game.Press(Keys.Right);
            Assert.Equal(1f, volume("Music"), 3);
            Assert.Equal(1f, volume("Default"), 3);

            game.Press(Keys.B);
            game.WaitFor<MainMenuScreen>();
            // Enter on the first main-menu entry starts level 1, whose cue is Theme 1.
            game.Press(Keys.Enter);
            game.WaitFor<GameplayScreen>();
            Assert.Equal("Theme 1", music().Name);
            Assert.True(music().IsPlaying);

            game.Press(Keys.Escape);
            game.WaitFor<PauseMenuScreen>();
            // Pausing leaves the cue paused rather than stopped, so Enter on the pause menu
            // resumes it from where it was.
            Assert.True(music().IsPaused);
            game.Press(Keys.Enter);
            Assert.False(music().IsPaused);
            Assert.True(music().IsPlaying);
        }
    }
}
