/*
 * Shows the content IDs of the shop's current container, lets the user remove songs, and downloads
 * what remains. The other download popups also use the shared helpers FillContents and
 * RequestDownload. RequestDownload asks the store plug-in for an answer and parses it into file
 * names and URLs. It then creates one download task for each pair, raising download events before
 * and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.UI.Events;
using StorePluginLib;

namespace CalleVex.Widget.Onlineshop
{
    /// <summary>
    /// The music download popup: lists the chosen songs (a song can be taken off the list), and
    /// its OK asks the store for the files and hands them to the download list.
    /// </summary>
    public partial class MusicDownload : UserControl
    {
        private readonly OnlineshopMainWindow _frame;
        private readonly int _deviceID;
        private readonly DownloadEventInfo _downloadInfo;

        public SubFrame DownloadSubFrame { get; set; }

        public MusicDownload(OnlineshopMainWindow frame, int deviceID, DownloadEventInfo downloadInfo)
        {
            InitializeComponent();
            _frame = frame;
            _deviceID = deviceID;
            _downloadInfo = downloadInfo;
            FillContents(ui_lstContents, frame.ContentContainer);
            CommandBindings.Add(new CommandBinding(OnlineshopCommands.deleteSongItem, OnDeleteSongItem));
        }

        private void OnDeleteSongItem(object sender, ExecutedRoutedEventArgs e)
        {
            // The delete command's parameter names the item to remove; without one, the selected
            // item is removed.
            ui_lstContents.Items.Remove(e.Parameter ?? ui_lstContents.SelectedItem);
        }

        private void OnDownloadClick(object sender, RoutedEventArgs e)
        {
            // A new container copies the current one's billing and DRM settings but receives only
            // the IDs still listed, so removed songs are not requested.
            PluginContentContainer container = new PluginContentContainer
            {
                BillingWay = _frame.ContentContainer.BillingWay,
                IsDrm = _frame.ContentContainer.IsDrm,
                DrmFileType = _frame.ContentContainer.DrmFileType,
                ContentResolution = _frame.ContentContainer.ContentResolution,
                IsSavebox = _frame.ContentContainer.IsSavebox,
                IsAlbum = _frame.ContentContainer.IsAlbum,
                IsNonDrmPack = _frame.ContentContainer.IsNonDrmPack,
                ContentType = _frame.ContentContainer.ContentType
            };
            foreach (object id in ui_lstContents.Items)
                container.AddContent(id.ToString());

            RequestDownload(this, _frame, container, _deviceID, _downloadInfo, RegistryManager.GetDownloadAudioFolderPath());
            Close();
        }

        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Close()
        {
            if (DownloadSubFrame != null)
                DownloadSubFrame.Close();
        }

        /// <summary>
        /// Lists the content IDs of a container.
        /// </summary>
        internal static void FillContents(ListBox list, PluginContentContainer container)
        {
            int count;
            // The count and each ID come back through out parameters, and IDs are added in
            // container order.
            container.GetContentCount(out count);
            for (int i = 0; i < count; i++)
            {
                string id;
                container.GetContentID(i, out id);
                list.Items.Add(id);
            }
        }

        /// <summary>
        /// Asks the store plug-in for the download list of the container's contents (the store
        /// answers with the files it lets this user have, or with an error), then opens the
        /// download list and adds one task a file, saved under the folder.
        /// </summary>
        internal static void RequestDownload(object sender, OnlineshopMainWindow frame, PluginContentContainer container, int deviceID, DownloadEventInfo downloadInfo, string folder)
        {
            string result = null;
            try
            {
                // A plug-in failure is only logged; result stays null, and the parse step below
                // treats that as a failed answer.
                ContainerPlugin plugin = new ContainerPluginClass();
                plugin.Download(container, 0, out result);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[GARTENIX] Plugin Error : Download() " + ex.Message);
            }

            List<string> fileNames = new List<string>();
            List<string> urls = new List<string>();
            string errorComment = string.Empty;
            bool parsed = false;
            try
            {
                // An empty or null answer skips parsing. The parser fills the name and URL lists
                // and may set an error comment from the store.
                parsed = !string.IsNullOrEmpty(result) && new XmlParser().DownloadXmlParser(result, ref fileNames, ref urls, ref errorComment);
            }
            catch (Exception ex)
            {
                OBRARENLogger.Log("[GARTENIX] Download answer : " + ex.Message);
            }
            if (!parsed)
            {
                // The store's error comment is shown when it gave one, otherwise the generic
                // session error; no task is created.
                WidgetEventAgent.MessageBoxPopup(sender, string.IsNullOrEmpty(errorComment) ? Res.GARTENIX_Session_Error : errorComment, Res.CMN_Error);
                return;
            }

            // The download list popup opens before the tasks are created. BeginDownload and
            // ShowDownloadState follow once all tasks are added.
            DownloadEvent.GenerateDownloadEvent(sender, new DownloadEventArgs { EventName = DownloadEventName.PopupDownloadTask });

            List<DownloadSelectItems> devices = new List<DownloadSelectItems>();
            // A negative device ID means no device: the device list stays empty and the task's
            // device flag is false.
            if (deviceID >= 0)
                devices.Add(new DownloadSelectItems { DeviceID = deviceID });
            // Only the exact string "Y" marks DRM (type 1); any other value gives 0.
            int drmType = container.IsDrm == "Y" ? 1 : 0;
            // Names and URLs pair by index up to the shorter list, so extra entries in either list
            // are ignored.
            for (int i = 0; i < urls.Count && i < fileNames.Count; i++)
            {
                // The extension comes from the URL's path, not its query. A path /a/song.mp3
                // followed by a query gives .mp3, and the file is saved as folder\name.mp3.
                string extension = Path.GetExtension(new Uri(urls[i]).AbsolutePath);
                new DownloaderTask(urls[i], folder + "\\" + fileNames[i] + extension, frame, devices, deviceID >= 0, drmType, false, downloadInfo.TargetPath);
            }

            DownloadEvent.GenerateDownloadEvent(sender, new DownloadEventArgs { EventName = DownloadEventName.BeginDownload });
            DownloadEvent.GenerateDownloadEvent(sender, new DownloadEventArgs { EventName = DownloadEventName.ShowDownloadState });
        }
    }
}
