using System;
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
                for (int i = 0; i < 200; i++)
                    story.Draw(tick);
            }
        }
    }
}
