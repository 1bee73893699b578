using System.IO;
using Microsoft.Xna.Framework;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    [Collection("Game")]
    public class HighScoreTests
    {
        readonly GameFixture game;

        public HighScoreTests(GameFixture fixture)
        {
            game = fixture;
        }

        [Fact]
        public void TwoGamesOverAreListedHighestFirstAndKeptAcrossARestart()
        {
            string saveFile = Path.Combine(game.SaveFolder, "The Red Ring of Death", "Highscores.txt");
            if (File.Exists(saveFile))
                File.Delete(saveFile);
            HighscoreManager manager = game.Screens.highscoreManager;
            manager.Initialize(PlayerIndex.One);
            Assert.Equal(0, manager.GetCount(0));

            LevelManager.Score = 1500;
            game.Show(new GameOverScreen());
            LevelManager.Score = 4200;
            game.Show(new GameOverScreen());
            game.Show(new HighScoreScreen());

            HighscoreManager restarted = new HighscoreManager(game.Game);
            restarted.Initialize(PlayerIndex.One);

            foreach (HighscoreManager scores in new[] { manager, restarted })
            {
                TopScoreEntry[] page = scores.GetLocalHighscores(10, 0);
                Assert.Equal("Player", page[0].Gamertag);
                Assert.Equal(4200, page[0].Score);
                Assert.Equal("Player", page[1].Gamertag);
                Assert.Equal(1500, page[1].Score);
                Assert.Null(page[2]);
            }
        }
    }
}
