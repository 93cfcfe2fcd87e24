/*
 * Stands in the plugin tree for a store that is not yet installed. The constructor picks the store
 * kind from the host's dummy plugin name and binds a DummyView to itself. DownLoadDll starts a
 * WebDownloader for the matching update type and shows a progress popup bound to the same object.
 * The downloader's events push percentages and completion back through properties that raise
 * change notifications, and closing the popup cancels a running transfer. The remaining public
 * methods forward configuration load, unload and selection calls to the host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Controls;
using Kies.Common.Util;
using Kies.Interface.Framework;
using Kies.UI.Controls;
using Kies.UI.Dialogs;
using Kies.Locale.Resources;
using System.ComponentModel;

namespace Kies.Plugin.DummyStorePlugin
{
    /// <summary>
    /// The class that inherits from PluginBase to extend PluginBase class.
    /// </summary>
    public class DummyStorePlugin : PluginBase
    {
        int _DownloadStep = 0;

        /// <summary>
        /// Each setter here raises NotifyPropertyChanged with its own property name so views bound
        /// to this object, DummyView and the progress popup, refresh; the string must match the
        /// property name exactly or the binding will not update.
        /// </summary>
        public int DownloadStep
        {
            get { return _DownloadStep; }
            set { _DownloadStep = value; NotifyPropertyChanged("DownloadStep"); }
        }

        string _DownLoadingProgressMessage = "";
        public string DownLoadingProgressMessage
        {
            get { return _DownLoadingProgressMessage; }
            set { _DownLoadingProgressMessage = value; NotifyPropertyChanged("DownLoadingProgressMessage"); }
        }

        string _DownLoadingErrMessage = "";
        public string DownLoadingErrMessage
        {
            get { return _DownLoadingErrMessage; }
            set { _DownLoadingErrMessage = value; NotifyPropertyChanged("DownLoadingErrMessage"); }
        }

        string _DownLoadingProgressValueText = "";
        public string DownLoadingProgressValueText
        {
            get { return _DownLoadingProgressValueText; }
            set { _DownLoadingProgressValueText = value; NotifyPropertyChanged("DownLoadingProgressValueText"); }
        }

        int _DownLoadingProgressValue = 0;
        /// <summary>
        /// Whole-number percentage written only through SetDownLoadProgressNumber, which keeps the
        /// text form in step.
        /// </summary>
        public int DownLoadingProgressValue
        {
            get { return _DownLoadingProgressValue; }
            set
            {
                _DownLoadingProgressValue = value;
                NotifyPropertyChanged("DownLoadingProgressValue");
            }
        }

        string _StoreCompleteStr = "";
        public string StoreCompleteStr
        {
            get { return _StoreCompleteStr; }
            set
            {
                _StoreCompleteStr = value;
                NotifyPropertyChanged("StoreCompleteStr");
            }
        }

        bool _IsDownLoadDllComplete = false;
        /// <summary>
        /// Set to true only by webDownload_Finished after a successful download.
        /// </summary>
        public bool IsDownLoadDllComplete
        {
            get { return _IsDownLoadDllComplete; }
            set { _IsDownLoadDllComplete = value; NotifyPropertyChanged("IsDownLoadDllComplete"); }
        }

        string _DllType = "";
        /// <summary>
        /// Lower-case store key chosen in the constructor; its plain setter raises no change
        /// notification, and DummyView reads it both to start the download and to match plugin file
        /// names.
        /// </summary>
        public string DllType { get { return _DllType; } set { _DllType = value; } }
        private int totalDllCnt;
        private int currentdownloadingcnt = 0;
        private bool Complete;
        private bool DownStatus;
        private string path = "";
        private string downloadUri = "";
        private List<string> url = new List<string>();
        /// <summary>
        /// Both objects are created anew on each DownLoadDll call, and the event handlers act on
        /// whichever instances were created last.
        /// </summary>
        private BasicProgressControl bcp = null;
        private WebDownloader webDownload = null;

        public DummyStorePlugin(IPluginHost pluginHost)
            : base(pluginHost)
        {
            // The checks below are independent ifs on the lower-cased name, so a name matching
            // several keys ends with the last matching block's settings; if none matches, DllType
            // stays empty and the name and icons are left as the base class set them.
            if (pluginHost.DummyPluginName.ToLower().Contains("ebookstore"))
            {
                this.PluginHost = pluginHost;
                this.PluginName = "ebookstore";
                DllType = "ebookstore";
                this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarPhoto.png";
                this.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarPhoto_p.png";

            }
            if (pluginHost.DummyPluginName.ToLower().Contains("podcastservice"))
            {
                this.PluginHost = pluginHost;
                this.PluginName = "Podcast Channel";
                DllType = "podcastservice";
                this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarPodcast.png";
                this.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarPodcast_p.png";
            }
            if (pluginHost.DummyPluginName.ToLower().Contains("videostore"))
            {
                this.PluginHost = pluginHost;
                this.PluginName = Res.MNU_VideoStore;
                DllType = "videostore";
                this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarPhoto.png";
                this.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarPhoto_p.png";
            }
            if (pluginHost.DummyPluginName.ToLower().Contains("musicstore"))
            {
                this.PluginHost = pluginHost;
                this.PluginName = Res.MNU_MusicStore;
                DllType = "musicstore";
                this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarMusicStore.png";
                this.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarMusicStore_p.png";
            }
            if (pluginHost.DummyPluginName.ToLower().Contains("astore"))
            {
                this.PluginHost = pluginHost;
                this.PluginName = Res.MNU_QuavilorApps;
                DllType = "astore";
                this.PluginTreeIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarAppStore.png";
                this.PluginTreeSelectedIconPath = "pack://application:,,,/Kies.Theme;Component/Images/Main/iconSideBarAppStore_p.png";
            }
            // The view's DataContext is this plugin so its bindings and its download button reach
            // it; setting MainView here means SetView later finds a view already in place.
            DummyView newView = new DummyView();
            newView.DataContext = this;
            this.MainView = newView;
            DummyView Tnewview = (DummyView)this.MainView;
        }



        /// <summary>
        /// Returns true once the transfer has started and the popup is shown; the store type goes
        /// through SetWebInfo, so an unrecognised name downloads the AStore update. The messages
        /// are set before the popup opens so it shows them from the start.
        /// </summary>
        public bool DownLoadDll(string stroetype)
        {
            webDownload = new WebDownloader(PluginHost.EnvironVar);
            bcp = new BasicProgressControl(); bcp.DataContext = this;
            DownLoadingErrMessage = Res.MSG_DownLoadLanguageWebNotify;
            DownLoadingProgressMessage = string.Format(Res.FUS_MSG_EmergencyRecoveryState4, PluginName);

            UpdateTypeEnum type = SetWebInfo(stroetype);

            // Handlers are attached before StartDownloadFiles so that events raised once the
            // transfer begins reach this object.
            webDownload.Finished += new DownloadFileCompletedHandler(webDownload_Finished);
            webDownload.DownloadProgressChanged += new DownloadFileProgressChangedHandler(webDownload_DownloadProgressChanged);
            webDownload.DownloadFileCompleted += new AsyncCompletedEventHandler(webDownload_DownloadFileCompleted);
            if (webDownload.StartDownloadFiles(type))
            {
                KiesPopupFrame.Show(System.Windows.Application.Current.MainWindow, bcp, "Down");
                // Closing the popup runs bcp_Closed, which cancels the transfer if it is still
                // running.
                bcp.Closed += new Kies.UI.Dialogs.Close(bcp_Closed);
                return true;
            }
            else
            {
                // On a failed start the three handlers are detached again so this downloader no
                // longer calls back into the plugin.
                webDownload.Finished -= new DownloadFileCompletedHandler(webDownload_Finished);
                webDownload.DownloadProgressChanged -= new DownloadFileProgressChangedHandler(webDownload_DownloadProgressChanged);
                webDownload.DownloadFileCompleted -= new AsyncCompletedEventHandler(webDownload_DownloadFileCompleted);
                return false;
            }
        }

        void bcp_Closed()
        {
            // Cancel is called only while the downloader reports busy, so closing after completion
            // does nothing.
            if (webDownload != null && webDownload.IsBusy) webDownload.Cancel();
        }

        

        /// <summary>
        /// The popup is closed first whatever the result. Only on success does it show the
        /// completion message, with PluginName filling both format slots, create the target folder
        /// if needed, set IsDownLoadDllComplete and reset the download counter.
        /// </summary>
        void webDownload_Finished(object sender, bool isSuccess)
        {
            bcp.Close();
            if (isSuccess)
            {

                KiesMessageBox.Show(string.Format(Res.MSG_StoreDllDOwnloadComplete, this.PluginName, this.PluginName), PluginName + " " + Res.MSG_INSTALL_COMPLETE);
                CabLib.Extract ext = new CabLib.Extract();
                // The empty check keeps CreateDirectory from being called with an empty path,
                // which it rejects, since Directory.Exists returns false for an empty string.
                if (!Directory.Exists(path) && path != string.Empty)
                {
                    Directory.CreateDirectory(path);
                }
                IsDownLoadDllComplete = true;
                currentdownloadingcnt = 0;
            }
        }


        /// <summary>
        /// Parses url into a Uri, which throws on a malformed string, then sets Complete and
        /// returns true without transferring anything.
        /// </summary>
        public bool download(string url, string fname)
        {
            Uri uri = new Uri(url);


            Complete = true;

            return true;
        }

        /// <summary>
        /// Completion handling happens in webDownload_Finished; this handler does no work.
        /// </summary>
        void webDownload_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {

        }


        /// <summary>
        /// Integer percentage of bytes: for example, 2,500 of 10,000 bytes gives 250,000 / 10,000 =
        /// 25, shown as "25%". Multiplying by 100 before dividing keeps the whole-number result
        /// from collapsing to 0, and long arithmetic keeps the product from overflowing.
        /// </summary>
        void webDownload_DownloadProgressChanged(object sender, long bytesReceived, long totalBytesToReceive)
        {
            long curBytesReceived = bytesReceived;
            long curTotalBytes = totalBytesToReceive;
            long curProgress = ((curBytesReceived * 100) / curTotalBytes);
            SetDownLoadProgressNumber((int)curProgress);
        }


        /// <summary>
        /// Same percentage computation, taking its byte counts from WebClient-style progress event
        /// arguments.
        /// </summary>
        void WC_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            long curBytesReceived = e.BytesReceived;
            long curTotalBytes = e.TotalBytesToReceive;
            long curProgress = ((curBytesReceived * 100) / curTotalBytes);
            SetDownLoadProgressNumber((int)curProgress);
        }

        /// <summary>
        /// The text is built from the stored value after it is set, so the number and the "NN%"
        /// label always agree.
        /// </summary>
        private void SetDownLoadProgressNumber(int value)
        {
            DownLoadingProgressValue = value;
            DownLoadingProgressValueText = DownLoadingProgressValue.ToString() + "%";
        }

        /// <summary>
        /// Maps a store type name, compared in lower case, to the update type. Any name not listed,
        /// including "videostore", falls back to AStore.
        /// </summary>
        private UpdateTypeEnum SetWebInfo(string type)
        {
            // AStore is the default returned when no case below matches.
            UpdateTypeEnum result = UpdateTypeEnum.AStore;

            switch (type.ToLower())
            {
                case "musicstore":
                    result = UpdateTypeEnum.MusicStore;
                    break;
                case "ebookstore":
                    result = UpdateTypeEnum.EbookStore;
                    break;
                case "podcastservice":
                    result = UpdateTypeEnum.PodcastService;
                    break;
                case "astore":
                case "appstore":
                case "quavilor apps":
                    result = UpdateTypeEnum.AStore; 
                    break;
            }
            return result;
        }


        /// <summary>
        /// Create the view if needed and load the plugin.
        /// </summary>
        public override void LoadPlugin()
        {
            // SetView runs before base.LoadPlugin so a view exists when the base class loads.
            SetView();
            base.LoadPlugin();
        }

        /// <summary>
        /// Load plugin configuration(is xml file) in a folder.
        /// </summary>
        public void LoadPluginConfiguration(string fileName)
        {
            PluginHost.LoadPluginConfiguration(fileName);
        }


        /// <summary>
        /// Unload counterpart of LoadPluginConfiguration, delegated to the host.
        /// </summary>
        public void UnLoadPluginConfiguration(string fileName)
        {
            PluginHost.UnLoadPluginConfiguration(fileName);
        }

        /// <summary>
        /// DummyView calls this with the placeholder's own XML file plus this plugin's PluginName
        /// and DllType.
        /// </summary>
        public void UnLoadDummyPluginConfiguration(string fileName, string dummy, string type)
        {
            PluginHost.UnLoadDummyPluginConfiguration(fileName,dummy,type);
        }

        
        public void SePlugintSelectIndex(string fileName)
        {
            // Forwards the file name to the host, which selects the matching plugin.
            PluginHost.SePlugintSelectIndex(fileName);
        }


        /// <summary>
        /// Unload the plugin.
        /// </summary>
        public override void UnloadPlugin()
        {
            base.UnloadPlugin();
        }

        /// <summary>
        /// Create new View.
        /// </summary>
        private void SetView()
        {
            // The constructor has already assigned a view, so a new one is created only if
            // MainView was cleared; a view created here gets no DataContext.
            if (this.MainView == null)
            {
                this.MainView = new DummyView();
            }
        }

        /// <summary>
        /// Handle selection of the plugin tree item.
        /// </summary>        
        public override void OnPluginTreeItemSelected(bool isSelected)
        {
             // Selection handling is left entirely to the base class.
             base.OnPluginTreeItemSelected(isSelected);
        }
    }
}
