using System;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class StoryScreenTests
    {
        readonly GameFixture game;

        public StoryScreenTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void EveryStoryTypesOutWhole()
        {
            GameTime tick = new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(0.05));
            // As the intro's Start does; the last story adds the final score.
            game.Screens.highscoreManager.Initialize(PlayerIndex.One);
            foreach (int level in new[] { 3, 6, 9, 10, 13, 14, 15 })
            {
                LevelManager.CurrentLevel = level;
                StoryScreen story = game.Show(new StoryScreen());
                string text = (string)typeof(StoryScreen).GetField("text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(story);
                for (int i = 0; i < 300; i++)
                    story.Draw(tick);

                // The rows on screen hold the whole text, one character a draw, wrapped at spaces.
                Assert.NotEmpty(text);
                Assert.Equal(text, string.Concat((string[])typeof(StoryScreen).GetField("rows", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(story)));
            }
        }
    }
}
