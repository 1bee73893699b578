using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Net;

namespace Red_Ring_Of_Death
{
    /// <summary>
    /// High-score lists, each sorted by score, highest first, and at most maxListSize long. List 0
    /// holds the local scores and list 1 the global ones, which the sync exchanges.
    /// </summary>
    public class TopScoreListContainer : IOnlineSyncTarget
    {
        #region Fields
        private List<TopScoreEntry>[] lists;
        private int maxListSize;

        /// <summary>
        /// Set while a synchronization runs; the lists take no new local entries then.
        /// </summary>
        private bool readOnly = false;

        private const int globalListIndex = 1;
        #endregion

        #region Constructors
        public TopScoreListContainer(HighscoreManager manager, int listCount, int maxListSize)
        {
            this.maxListSize = maxListSize;
            lists = new List<TopScoreEntry>[listCount];

            for (int i = 0; i < listCount; i++)
                lists[i] = new List<TopScoreEntry>();
        }

        /// <summary>
        /// Reads back what save wrote.
        /// </summary>
        public TopScoreListContainer(HighscoreManager manager, BinaryReader reader)
            : this(manager, reader.ReadInt32(), reader.ReadInt32())
        {
            for (int i = 0; i < lists.Length; i++)
                readEntries(reader, lists[i]);
        }

        public void save(BinaryWriter writer)
        {
            writer.Write(lists.Length);
            writer.Write(maxListSize);

            for (int i = 0; i < lists.Length; i++)
                writeEntries(writer, lists[i]);
        }

        private static void writeEntries(BinaryWriter writer, List<TopScoreEntry> list)
        {
            writer.Write(list.Count);

            foreach (TopScoreEntry entry in list)
            {
                writer.Write(entry.Gamertag);
                writer.Write(entry.Score);
            }
        }

        private void readEntries(BinaryReader reader, List<TopScoreEntry> list)
        {
            int count = reader.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                string gamertag = reader.ReadString();
                list.Add(new TopScoreEntry(gamertag, reader.ReadInt32()));
            }
        }
        #endregion

        #region Lists
        /// <summary>
        /// Puts the entry after every entry that scored as much or more. A full list takes only a
        /// score that beats its last entry, which then drops off.
        /// </summary>
        private void insertEntry(List<TopScoreEntry> list, TopScoreEntry entry)
        {
            int index = 0;
            while (index < list.Count && list[index].Score >= entry.Score)
                index++;

            if (index >= maxListSize)
                return;

            list.Insert(index, entry);

            if (list.Count > maxListSize)
                list.RemoveAt(list.Count - 1);
        }

        public void addEntry(int listIndex, TopScoreEntry entry, OnlineDataSyncManager syncManager)
        {
            if (!readOnly)
                insertEntry(lists[listIndex], entry);
        }

        /// <summary>
        /// The entries from pageIndex * page.Length on; null past the end of the list.
        /// </summary>
        public void fillPageFromFullList(int listIndex, int pageIndex, TopScoreEntry[] page)
        {
            List<TopScoreEntry> list = lists[listIndex];

            for (int i = 0; i < page.Length; i++)
            {
                int index = pageIndex * page.Length + i;
                page[i] = index < list.Count ? list[index] : null;
            }
        }

        /// <summary>
        /// The page that holds the gamertag's best entry, or the first page when it has none.
        /// </summary>
        public void fillPageThatContainsGamertagFromFullList(int listIndex, TopScoreEntry[] page, string gamertag)
        {
            List<TopScoreEntry> list = lists[listIndex];
            int index = 0;
            while (index < list.Count && list[index].Gamertag != gamertag)
                index++;

            fillPageFromFullList(listIndex, index < list.Count ? index / page.Length : 0, page);
        }

        public int getFullListSize(int listIndex)
        {
            return lists[listIndex].Count;
        }
        #endregion

        #region IOnlineSyncTarget
        public void startSynchronization()
        {
            readOnly = true;
        }

        public void endSynchronization()
        {
            readOnly = false;
        }

        public void prepareForSending()
        {
        }

        /// <summary>
        /// Writes the global list.
        /// </summary>
        public bool writeTransferRecord(PacketWriter writer)
        {
            writeEntries(writer, lists[globalListIndex]);
            return true;
        }

        /// <summary>
        /// Merges the entries read into the global list, skipping those already on it.
        /// </summary>
        public bool readTransferRecord(PacketReader reader)
        {
            List<TopScoreEntry> received = new List<TopScoreEntry>();
            readEntries(reader, received);

            foreach (TopScoreEntry entry in received)
            {
                bool known = false;
                foreach (TopScoreEntry e in lists[globalListIndex])
                {
                    if (e.Gamertag == entry.Gamertag && e.Score == entry.Score)
                        known = true;
                }

                if (!known)
                    insertEntry(lists[globalListIndex], entry);
            }
            return true;
        }
        #endregion
    }
}
