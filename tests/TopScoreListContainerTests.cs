/*
 * Exercises TopScoreListContainer directly, without the game: a list's size cap, finding the page
 * that holds a gamertag, merging a transfer record, and refusing entries during a sync. withScores
 * builds a two-list container and fills one list in order. scoresOf reads a whole list back
 * through a page sized to fit every entry, highest score first. Nothing here touches the shared
 * fixture, so the class is outside the "Game" collection.
 */
using System.IO;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Red_Ring_Of_Death.Tests
{
    public class TopScoreListContainerTests
    {
        static TopScoreListContainer withScores(int maxListSize, int listIndex, params int[] scores)
        {
            // Two lists, each capped at maxListSize entries; scores go only into the list at
            // listIndex.
            TopScoreListContainer container = new TopScoreListContainer(null, 2, maxListSize);
            for (int i = 0; i < scores.Length; i++)
                container.addEntry(listIndex, new TopScoreEntry("P" + i, scores[i]), null);
            return container;
        }

        static int[] scoresOf(TopScoreListContainer container, int listIndex)
        {
            // A page as long as the full list means one fill, from page 0, copies every entry.
            TopScoreEntry[] page = new TopScoreEntry[container.getFullListSize(listIndex)];
            container.fillPageFromFullList(listIndex, 0, page);
            return System.Array.ConvertAll(page, e => e.Score);
        }

        [Fact]
        public void AFullListDropsItsLowestAndRefusesALowerScore()
        {
            // With the cap at 3 and 100, 200 and 300 already in, 50 is below the lowest and is
            // refused, while 250 pushes 100 out.
            TopScoreListContainer container = withScores(3, 0, 100, 200, 300);

            container.addEntry(0, new TopScoreEntry("Low", 50), null);
            Assert.Equal(new[] { 300, 200, 100 }, scoresOf(container, 0));

            container.addEntry(0, new TopScoreEntry("High", 250), null);
            Assert.Equal(new[] { 300, 250, 200 }, scoresOf(container, 0));
        }

        [Fact]
        public void TheGamertagsPageHoldsItsBestEntryElseThePageIsTheFirst()
        {
            // The order is P0 50, P1 40, P2 30, P3 20, P4 10, then P3 again with 5.
            TopScoreListContainer container = withScores(1000, 1, 50, 40, 30, 20, 10);
            container.addEntry(1, new TopScoreEntry("P3", 5), null);
            TopScoreEntry[] page = new TopScoreEntry[2];

            // P3's best entry sits at position 3, so with pages of two the page covering positions
            // 2 and 3 is filled, giving P2 then P3.
            container.fillPageThatContainsGamertagFromFullList(1, page, "P3");
            Assert.Equal(new[] { "P2", "P3" }, new[] { page[0].Gamertag, page[1].Gamertag });

            // A gamertag with no entry falls back to the first page, which starts with 50.
            container.fillPageThatContainsGamertagFromFullList(1, page, "Nobody");
            Assert.Equal(50, page[0].Score);
        }

        [Fact]
        public void ATransferRecordMergesIntoTheGlobalListWithoutDuplicates()
        {
            TopScoreListContainer sender = new TopScoreListContainer(null, 2, 1000);
            sender.addEntry(1, new TopScoreEntry("Shared", 400), null);
            sender.addEntry(1, new TopScoreEntry("Remote", 900), null);
            sender.addEntry(0, new TopScoreEntry("LocalOnly", 999), null);
            TopScoreListContainer receiver = new TopScoreListContainer(null, 2, 1000);
            receiver.addEntry(1, new TopScoreEntry("Shared", 400), null);

            PacketWriter writer = new PacketWriter();
            // Only list 1 travels: the receiver gains Remote 900, keeps a single Shared 400, and
            // its list 0 stays empty.
            Assert.True(sender.writeTransferRecord(writer));
            Assert.True(receiver.readTransferRecord(new PacketReader(writer.GetBytes())));

            Assert.Equal(new[] { 900, 400 }, scoresOf(receiver, 1));
            Assert.Equal(0, receiver.getFullListSize(0));
        }

        [Fact]
        public void NoLocalEntryIsAddedWhileASynchronizationRuns()
        {
            TopScoreListContainer container = new TopScoreListContainer(null, 2, 1000);

            // An entry added between startSynchronization and endSynchronization is dropped rather
            // than held back, so only 200 remains.
            container.startSynchronization();
            container.addEntry(0, new TopScoreEntry("During", 100), null);
            container.endSynchronization();
            container.addEntry(0, new TopScoreEntry("After", 200), null);

            Assert.Equal(new[] { 200 }, scoresOf(container, 0));
        }
    }
}
