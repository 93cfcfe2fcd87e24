#region Header
// -----------------
// class : DeviceConnectionDic
// -------
// 
// This class contains the DeviceConnectionDic.cs.
// 
// ------------------
#endregion
#region Reference
using System.Collections.Generic;
using CalleVex.Common.Interfaces.DeviceManagement;
#endregion
namespace CalleVex.Common.Data
{
    public class DeviceConnectionDic
    {
        /// <summary>
        /// Shared by the whole process; keys run 0, 1, 2 and so on in the order connections are
        /// first registered, because each new key is the count at that moment.
        /// </summary>
        public static Dictionary<int, IDeviceConnection> _conDic = new Dictionary<int, IDeviceConnection>();
        /// <summary>
        /// Returns a connection's key, registering it first if it is unseen. Example: on an empty
        /// table, A gets 0, B gets 1, and asking for A again scans keys from 0 upward and returns
        /// 0.
        /// </summary>
        public static int GetConDicIndex(IDeviceConnection con)
        {
            int index = -1;
            if (_conDic.ContainsValue(con))
            {
                for (int i = 0; i < _conDic.Count; ++i)
                {
                    if (con == _conDic[i])
                    {
                        index = i;
                        break;
                    }
                }
            }
            else
            {
                int cnt = _conDic.Count;
                _conDic.Add(cnt, con);
                index = cnt;
            }
            return index;
        }


        /// <summary>
        /// Looks up a registered key; an unknown key gives null instead of throwing.
        /// </summary>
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
