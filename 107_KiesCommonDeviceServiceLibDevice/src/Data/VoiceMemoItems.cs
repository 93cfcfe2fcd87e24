/*
 * Holds a device's voice memos together with the device's model, name and serial number. Items
 * starts empty, and ClearFlags resets the UI flags on every memo.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class VoiceMemoItems
    {
        public ObservableCollection<VoiceMemoItem> Items { get; set; }

        public VoiceMemoItems()
        {
            Items = new ObservableCollection<VoiceMemoItem>();
        }

        public string ModelName { get; set; }
        public string Name { get; set; }
        public string SerialNumber { get; set; }        

        /// <summary>
        /// Unlike TimetableItems.ClearFlags, this marks every memo as not saved.
        /// </summary>
        public void ClearFlags()
        {
            foreach (VoiceMemoItem item in Items)
            {
                item.IsChecked = false;
                item.IsSaved = false;
                item.IsUpdate = false;
            }
        }
    }
}
