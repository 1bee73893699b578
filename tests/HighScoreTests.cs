/*
 * Checks high-score handling through the shared game fixture. The first test loses the last life,
 * so the game ends and the score is recorded; a newly built HighscoreManager then reads the same
 * score back from the save file. The second test checks that a sync manager starts for a gamer
 * signed in to Live with online privileges only once trial mode is off. Both tests change static
 * game state (lives, score, signed-in gamers, trial mode), so they sit in the "Game" collection,
 * whose tests xUnit runs one at a time.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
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
        public void LosingTheLastLifeEndsTheGameAndTheScoreStandsOnTheListAfterARestart()
        {
            // Deleting the save file first leaves 4200 as the only entry, which is why page[1] is
            // expected to be null on both lists.
            string saveFile = Path.Combine(game.SaveFolder, "The Red Ring of Death", "Highscores.txt");
            if (File.Exists(saveFile))
                File.Delete(saveFile);
            game.Play();
            LevelManager.CurrentLives = 1;
            LevelManager.Score = 4200;

            LevelManager.player.Kill();
            game.WaitFor<GameOverScreen>();

            // A second manager built after the game over has only the saved file to go on, as a
            // restarted game would.
            HighscoreManager restarted = new HighscoreManager(game.Game);
            restarted.Initialize(PlayerIndex.One);

            // The list held by the running screens and the list read back from disk must agree
            // entry for entry.
            foreach (HighscoreManager scores in new[] { game.Screens.highscoreManager, restarted })
            {
                TopScoreEntry[] page = scores.GetLocalHighscores(10, 0);
                Assert.Equal("Player", page[0].Gamertag);
                Assert.Equal(4200, page[0].Score);
                Assert.Null(page[1]);
            }
        }

        [Fact]
        public void TheSyncStartsForASignedInGamersScoresOnlyOutsideTrialMode()
        {
            SignedInGamer gamer = new SignedInGamer("Tester", PlayerIndex.Two);
            gamer.IsSignedInToLive = true;
            gamer.Privileges.AllowOnlineSessions = true;
            Gamer.SignedInGamers[PlayerIndex.Two] = gamer;
            try
            {
                HighscoreManager inTrial = new HighscoreManager(game.Game);
                inTrial.Initialize(PlayerIndex.Two);
                // Trial mode is still on here, so even this gamer gets no running sync.
                Assert.False(inTrial.syncManager.IsRunning);

                Guide.IsTrialMode = false;
                HighscoreManager bought = new HighscoreManager(game.Game);
                bought.Initialize(PlayerIndex.Two);
                Assert.Same(gamer, bought.gamer);
                Assert.True(bought.syncManager.IsRunning);
            }
            finally
            {
                // Restoring trial mode and emptying the PlayerIndex.Two slot keeps this gamer out
                // of later tests in the collection.
                Guide.IsTrialMode = true;
                Gamer.SignedInGamers[PlayerIndex.Two] = null;
            }
        }
    }
}
