/*
 * Lists the IDs of the shop's current container. On download it passes that container to
 * MusicDownload.RequestDownload, then closes its sub-frame if one was set.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// The savebox download popup: lists the bought contents chosen from the savebox, and its OK
    /// downloads them again.
    /// </summary>
    public partial class SaveBoxDownloadPopup : UserControl
    {
        private readonly OnlineshopMainWindow _frame;
        private readonly int _deviceID;
        private readonly DownloadEventInfo _downloadInfo;

        public SubFrame DownloadSubFrame { get; set; }

        public SaveBoxDownloadPopup(OnlineshopMainWindow frame, int deviceID, DownloadEventInfo downloadInfo)
        {
            InitializeComponent();
            _frame = frame;
            _deviceID = deviceID;
            _downloadInfo = downloadInfo;
            // The listed IDs are for display only; the request sends the whole container.
            MusicDownload.FillContents(ui_lstContents, frame.ContentContainer);
        }

        private void OnDownloadClick(object sender, RoutedEventArgs e)
        {
            // The folder depends on the download info's content type: exactly "Music" goes to the
            // audio folder, and any other value, null included, goes to the video folder.
            MusicDownload.RequestDownload(this, _frame, _frame.ContentContainer, _deviceID, _downloadInfo, _downloadInfo.ContentType == "Music" ? RegistryManager.GetDownloadAudioFolderPath() : RegistryManager.GetDownloadVideoFolderPath());
            OnCancelClick(sender, e);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            if (DownloadSubFrame != null)
                DownloadSubFrame.Close();
        }
    }
}
