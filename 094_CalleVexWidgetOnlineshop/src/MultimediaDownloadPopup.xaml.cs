/*
 * Shows the content IDs of the shop's current container. On download it hands that same container
 * to MusicDownload.RequestDownload with the video download folder, then closes its sub-frame.
 */
using System.Windows;
using System.Windows.Controls;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;

namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// The video, music video, audio book, lecture and game download popup: lists the chosen
    /// contents, and its OK downloads them.
    /// </summary>
    public partial class MultimediaDownloadPopup : UserControl
    {
        private readonly OnlineshopMainWindow _frame;
        private readonly int _deviceID;
        private readonly DownloadEventInfo _downloadInfo;

        public SubFrame DownloadSubFrame { get; set; }

        public MultimediaDownloadPopup(OnlineshopMainWindow frame, int deviceID, DownloadEventInfo downloadInfo)
        {
            InitializeComponent();
            _frame = frame;
            _deviceID = deviceID;
            _downloadInfo = downloadInfo;
            // The list only displays the IDs; the request sends the container itself, so every
            // content in it is asked for.
            MusicDownload.FillContents(ui_lstContents, frame.ContentContainer);
        }

        private void OnDownloadClick(object sender, RoutedEventArgs e)
        {
            MusicDownload.RequestDownload(this, _frame, _frame.ContentContainer, _deviceID, _downloadInfo, RegistryManager.GetDownloadVideoFolderPath());
            // Closing goes through the cancel handler, which does nothing when no sub-frame was
            // set.
            OnCancelClick(sender, e);
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            if (DownloadSubFrame != null)
                DownloadSubFrame.Close();
        }
    }
}
