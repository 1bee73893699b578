/*
 * Holds one gamertag and its score, set once by the constructor and afterwards readable only
 * through the two getters.
 */
namespace Red_Ring_Of_Death
{
    /// <summary>
    /// One game's score on a high-score list.
    /// </summary>
    public class TopScoreEntry
    {
        private string gamertag;
        private int score;

        public string Gamertag
        {
            get { return gamertag; }
        }

        public int Score
        {
            get { return score; }
        }

        public TopScoreEntry(string gamertag, int score)
        {
            this.gamertag = gamertag;
            this.score = score;
        }
    }
}
