/*
 * Adds up the selected device music rows once, in the constructor, into Count and a formatted
 * TotalSize; the properties never change afterwards.
 */
using System.Collections;
using System.Data;
using Kies.Interface.Device;
using Kies.MVVM;
using Kies.Plugin.DeviceCommonLib;

namespace Kies.Plugin.DeviceMusic.Popup
{
    /// <summary>
    /// The count and total size of several selected rows of the device music list.
    /// </summary>
    public class MultiSelectedRegistrationInfoVM : ViewModelBase
    {
        public MultiSelectedRegistrationInfoVM(DeviceMusicPlugin plugin, IList selectedItems, ConnectionMode connectionMode)
        {
            long size = 0;
            int count = 0;
            if (selectedItems != null)
            {
                foreach (object item in selectedItems)
                {
                    // Items that are not DataRowViews are skipped and not counted.
                    DataRowView row = item as DataRowView;
                    if (row == null)
                        continue;
                    long value;
                    // A FileSize that does not parse adds nothing, but its row still counts: rows
                    // with "1024", "" and "2048" give Count 3 and a sum of 3072.
                    if (long.TryParse(row["FileSize"].ToString(), out value))
                        size += value;
                    count++;
                }
            }
            Count = count;
            TotalSize = Util.GetFileSize(size);
        }

        public int Count { get; private set; }
        public string TotalSize { get; private set; }
    }
}
