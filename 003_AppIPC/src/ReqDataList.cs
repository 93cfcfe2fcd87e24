/*
 * Keeps pending request messages keyed by request ID. The list is static and synchronized, so
 * every instance shares the same entries.
 */
using System;
using System.Collections;

namespace App_IPC
{
    /// <summary>
    /// Store Request ID and Arguments in a Hash Table
    /// </summary>
    public class ReqDataList
    {
        private static SortedList sortedListSync = SortedList.Synchronized(new SortedList());

        public ReqDataList() { }

        public void Add(int key, IPC_Message value)
        {
            // SortedList.Add throws ArgumentException for a key already present.
            sortedListSync.Add(key, value);
        }

        public IPC_Message Remove(int key)
        {
            // If the key is missing, IndexOfKey returns -1 and GetByIndex throws; callers check
            // with Search first.
            IPC_Message req = (IPC_Message)sortedListSync.GetByIndex(sortedListSync.IndexOfKey(key));
            sortedListSync.Remove(key);
            return req;
        }

        public bool Search(int key)
        {
            return sortedListSync.Contains(key);
        }

        public bool Search(IPC_Message value)
        {
            return sortedListSync.ContainsValue(value);
        }
    }
}
