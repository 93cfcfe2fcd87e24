namespace Kies.Plugin.DeviceHost
{
    /// <summary>The multimedia sync kinds, as the sync starts name them; an index into the running counts.</summary>
    public enum FileSyncModule
    {
        Music,
        Picture,
        Video,
        PodCast,
        Ebook
    }

    /// <summary>The same kinds as the sync ends name them (same order, so the same indexes as FileSyncModule).</summary>
    public enum SyncInstancNumber
    {
        Music,
        Photo,
        Video,
        Podcast,
        Ebook
    }

    // The host view model's state that its pieces share: the running multimedia syncs, counted a
    // kind, the device's MMS support, the restore notice, the transfer to the other device, the
    // memory bar and the app name picked for an import/export.
    public partial class DeviceHostVM
    {
        /// <summary>How many syncs of each kind run now (one a FileSyncModule).</summary>
        private int[] SyncInstanceCount = new int[System.Enum.GetValues(typeof(FileSyncModule)).Length];

        /// <summary>Counts a sync of the kind in when it starts and out when it ends.</summary>
        private void SetSyncInstanceCount(int index, bool isStart)
        {
            lock (SyncInstanceCount)
            {
                if (isStart)
                {
                    SyncInstanceCount[index]++;
                }
                else if (SyncInstanceCount[index] > 0)
                {
                    SyncInstanceCount[index]--;
                }
            }
        }

        /// <summary>True while any sync runs.</summary>
        private static bool IsSyncRun(int[] counts)
        {
            foreach (int count in counts)
            {
                if (count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The device takes MMS (null while unknown: no device or no message profile read yet).</summary>
        private bool? _MMSSupportDevice;

        /// <summary>The two lines of the restore-complete notice.</summary>
        private string _RestoreMessage_1;
        private string _RestoreMessage_2;

        /// <summary>Shows "send to the other device" (two devices connected, and both take the kind).</summary>
        private System.Windows.Visibility _SendToOtherDeviceVisibility = System.Windows.Visibility.Collapsed;

        /// <summary>The device's S Note folder handed to the memo batch services.</summary>
        private string _SNoteDefaultFolder;

        /// <summary>The backup tab is the one shown.</summary>
        private bool _ShowBackUpTabChecked;

        /// <summary>The files sent to the other device, and the kind's title on the progress line.</summary>
        private System.Collections.Generic.List<string> _multimediaFileList = new System.Collections.Generic.List<string>();
        private string _currentTransferToAnotherDeviceTitle;

        /// <summary>The device folders the music sync may use.</summary>
        private System.Collections.Generic.List<string> _deviceFolderList = new System.Collections.Generic.List<string>();

        private double _innerMemoryMaximum;
        /// <summary>The internal memory's size in MB (the memory bar's maximum).</summary>
        public double InnerMemoryMaximum
        {
            get { return _innerMemoryMaximum; }
            set
            {
                _innerMemoryMaximum = value;
                OnPropertyChanged("InnerMemoryMaximum");
            }
        }

        /// <summary>The display name of the app kind (appType) that ImportStart/ExportStart run with.</summary>
        private string appName;
    }
}
