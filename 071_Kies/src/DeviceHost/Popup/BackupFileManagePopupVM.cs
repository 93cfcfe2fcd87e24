/*
 * Holds the collection of BatchInfomationItem entries handed in by the caller and a flag for
 * delete mode, both fixed once the constructor has set them.
 */
using System.Collections.ObjectModel;
using Kies.Plugin.DeviceHost;

namespace DeviceHost.Popup
{
    public class BackupFileManagePopupVM
    {
        public ObservableCollection<BatchInfomationItem> Items { get; private set; }
        
        public bool IsDeleteMode { get; private set; }

        public BackupFileManagePopupVM(ObservableCollection<BatchInfomationItem> items, bool isDeleteMode)
        {
            Items = items;
            IsDeleteMode = isDeleteMode;
        }
    }
}
