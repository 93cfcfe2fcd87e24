/*
 * Keeps file-system clipboard entries and a process-wide registry that turns device connections
 * into small integers. Each ClipboardItemFS stores a connection index and a full path rather than
 * the connection itself. DeviceConnectionDic hands out indexes 0, 1, 2 and so on in order of first
 * registration and maps them back to connections.
 */
using System;
using System.Collections.Generic;
using Kies.Common.DeviceServiceLib.Interface.DeviceManagement;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class ClipboardItemFS
    {
        /// <summary>
        /// Key obtained from DeviceConnectionDic.GetConDicIndex; GetConnection turns it back into
        /// the connection, or null if it was never handed out.
        /// </summary>
        public int ConDicIndex { get; set; }
        public String FullPath { get; set; }
    }

    [Serializable]
    public class ClipboardDataFS
    {
        public ClipboardDataFS()
        {
            _list = new List<ClipboardItemFS>();
        }

        private List<ClipboardItemFS> _list;

        public bool IsCopy { get; set; }

        public int Count
        {
            get { return _list.Count; }
        }

        public void AddItem(ClipboardItemFS item)
        {
            _list.Add(item);
        }

        public ClipboardItemFS GetItem(int index)
        {
            if (index < 0 || index >= Count)
                new ArgumentOutOfRangeException();

            return _list[index];
        }
    }

    public class DeviceConnectionDic
    {
        /// <summary>
        /// Static and public, so every caller shares one table; GetConDicIndex adds with the
        /// current Count as key, keeping its keys contiguous from 0.
        /// </summary>
        public static Dictionary<int, IDeviceConnection> _conDic = new Dictionary<int, IDeviceConnection>();

        public static int GetConDicIndex(IDeviceConnection con)
        {
            int result = -1;

            if (_conDic.ContainsValue(con))
            {
                // Scanning keys 0 to Count-1 finds the entry because of that contiguous numbering;
                // with three registered connections the keys are 0, 1 and 2.
                for (int index = 0; index < _conDic.Count; index++)
                {
                    if (con == _conDic[index])
                    {
                        result = index;
                        break;
                    }
                }
            }
            else
            {
                // A new connection takes the next key: with two already registered it receives 2,
                // and later calls with the same connection find 2 again.
                int toBeAdded = _conDic.Count;
                _conDic.Add(toBeAdded, con);
                result = toBeAdded;
            }

            return result;
        }

        public static IDeviceConnection GetConnection(int index)
        {
            if (_conDic.ContainsKey(index))
            {
                return _conDic[index];
            }

            return null;
        }
    }
}
