using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.IO;
using Microsoft.Xna.Framework.Net;
using EasyStorage;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// Manages highscores
    /// </summary>
    public class HighscoreManager
    {
        /// <summary>
        /// Stays null until Initialize runs, so LoadHighscores and SaveHighscores must not be
        /// called before then.
        /// </summary>
        private IAsyncSaveDevice saveDevice;
        private Game game;
        public OnlineDataSyncManager syncManager;

        public TopScoreListContainer highscoreContainer;
        public SignedInGamer gamer;

        /// <summary>
        /// Handles highscores
        /// </summary>
        /// <param name="game">The game instance</param>
        public HighscoreManager(Game game)
        {
            this.game = game;
            // Registered as a game component so it is updated with the game. The constructor
            // argument 1 matches the global list index used below.
            syncManager = new OnlineDataSyncManager(1, game);
            SignedInGamer.SignedOut += SignedOut;
            game.Components.Add(syncManager);
        }

        /// <summary>
        /// Initializes the highscore manager
        /// </summary>
        /// <param name="playerIndex">player index</param>
        public void Initialize(PlayerIndex playerIndex)
        {
            // create storage device components
            SharedSaveDevice ssd = new SharedSaveDevice();
            game.Components.Add(ssd);
            saveDevice = ssd;
            // LoadCompleted is wired up before the device prompt, so it is in place by the time
            // any load can finish.
            saveDevice.LoadCompleted += new LoadCompletedEventHandler(LoadCompleted);
            ssd.DeviceSelected += (s, e) =>
                {
                    // The gamer is set before the load starts, so LoadCompleted sees it.
                    this.gamer = Gamer.SignedInGamers[playerIndex];
                    LoadHighscores();
                };

            // set up device selector callbacks
            ssd.DeviceSelectorCanceled += (s, e) =>
                {
                    e.PlayerToPrompt = playerIndex;
                    // Force makes the storage device prompt repeat whenever it is cancelled, so a
                    // device always gets chosen.
                    e.Response = SaveDeviceEventResponse.Force;
                };

            // prompt for the storage device
            ssd.PromptForDevice();
        }

        /// <summary>
        /// Loads the highscores
        /// </summary>
        public void LoadHighscores()
        {
            if (saveDevice.IsReady)
            {
                saveDevice.LoadAsync("The Red Ring of Death", "Highscores.txt", (stream) =>
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        // List 0 holds local scores and list 1 holds global scores.
                        highscoreContainer = new TopScoreListContainer(this, reader);
                    }
                });
            }
        }

        /// <summary>
        /// Saves the highscore
        /// </summary>
        public void SaveHighscores()
        {
            if (saveDevice.IsReady)
            {
                saveDevice.SaveAsync("The Red Ring of Death", "Highscores.txt", (stream) =>
                {
                    using (BinaryWriter writer = new BinaryWriter(stream))
                    {
                        highscoreContainer.save(writer);
                    }
                });
            }
        }


        /// <summary>
        /// Adds a highscore
        /// </summary>
        /// <param name="score">Score to add</param>
        public void AddHighScore(int score)
        {
            // add a highscore

            string gamerTag;
            if (gamer != null)
                gamerTag = gamer.Gamertag;
            else
                gamerTag = "Player";
            TopScoreEntry entry = new TopScoreEntry(gamerTag, score);
            // Every score is added to the local list, including those from players who are not
            // signed in.
            highscoreContainer.addEntry(0, entry, syncManager);

            // Only a signed-in gamer can reach the global list, and only when online sessions are
            // allowed and the gamer is not a guest.
            if (gamerTag != "Player")
                if (gamer.Privileges.AllowOnlineSessions && !gamer.IsGuest)
                    highscoreContainer.addEntry(1, entry, syncManager);
            // Saving happens after every added score. If the device is not ready, the save is
            // skipped silently.
            SaveHighscores();
        }

        /// <summary>
        /// Gets the local highscores
        /// </summary>
        /// <param name="pageSize">Pagesize</param>
        /// <param name="pageIndex">Pageindex</param>
        /// <returns>TopScoreEntry[]</returns>
        public TopScoreEntry[] GetLocalHighscores(int pageSize, int pageIndex)
        {
            // get high score from local.
            TopScoreEntry[] page = new TopScoreEntry[pageSize];
            // fill the page with entries from the local list (list index = 0)
            highscoreContainer.fillPageFromFullList(0, pageIndex, page);
            return page;
        }

        /// <summary>
        /// Gets the global highscores
        /// </summary>
        /// <param name="pageSize">Pagesize</param>
        /// <param name="pageIndex">Pageindex</param>
        /// <returns>TopScoreEntry[]</returns>
        public TopScoreEntry[] GetGlobalHighscores(int pageSize, int pageIndex)
        {
            //get highscore from global.
            TopScoreEntry[] page = new TopScoreEntry[pageSize];
            // fill the page with entries from the global list (list index = 1)
            highscoreContainer.fillPageFromFullList(1, pageIndex, page);
            return page;
        }

        /// <summary>
        /// Gets the global highscore page with gamertag
        /// </summary>
        /// <param name="pageSize">Pagesize</param>
        /// <returns>TopScoreEntry[]</returns>
        public TopScoreEntry[] GetGlobalHighscoresPageWithGamertag(int pageSize)
        {
            TopScoreEntry[] page = new TopScoreEntry[pageSize];
            // fill the page with entries from the global list (list index = 1)
            if (gamer != null)
                highscoreContainer.fillPageThatContainsGamertagFromFullList(
                    1, page, gamer.Gamertag);
            else
                highscoreContainer.fillPageFromFullList(1, 0, page);
            return page;
        }

        /// <summary>
        /// Gets the count of the specified index
        /// </summary>
        /// <param name="listIndex">List index</param>
        /// <returns>System.Int32</returns>
        public int GetCount(int listIndex)
        {
            return highscoreContainer.getFullListSize(listIndex);
        }

        /// <summary>
        /// Exits the game
        /// </summary>
        public void ExitGame()
        {
            // The game exits from the callback passed to stop, after the sync manager has stopped.
            syncManager.stop(new AfterStopDelegate(() => { game.Exit(); }), true);
        }

        /// <summary>
        /// Handles the LoadCompleted event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void LoadCompleted(object sender, FileActionCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // If loading fails, for example when no file exists yet, an empty container is
                // created with 2 lists of up to 1000 entries.
                highscoreContainer = new TopScoreListContainer(this, 2, 1000);
            }
            // Online sync starts only in the full game, and only for a signed-in Live gamer with
            // online privileges.
            if (!Guide.IsTrialMode && gamer != null && gamer.IsSignedInToLive && 
                gamer.Privileges.AllowOnlineSessions)
            {
                syncManager.start(gamer, highscoreContainer);
            }
        }

        /// <summary>
        /// Handles the SignedOut event
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The event arguments</param>
        private void SignedOut(object sender, SignedOutEventArgs e)
        {
            // Sync stops whenever any gamer signs out, but the stored gamer is cleared only if the
            // one who left is the current player.
            syncManager.stop(null, false);
            if (e.Gamer == gamer)
            {
                gamer = null;
            }
        }
    }
}
