/*
 * Shows one upload-site panel per enabled site in a list box, picking sites from the registry
 * region and per-site show settings, and stores their display order in the registry. The panels
 * live in the static WebSiteList, which the list box, GetAvailableWebSite and every handler read
 * and reorder, so edits are followed by UpdateSiteOrderValue and Items.Refresh. Drag and drop
 * reorders panels, registry changes add or remove them, and widget events route logins and file
 * lists to the matching panel. Upload progress is averaged into ToWebProgress only between
 * Unloaded and the next Loaded, and device connection events clear or guard device-sourced files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using SHDocVw;

using CookComputing.XmlRpc;

using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Common.Interfaces.DeviceManagement;

using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

using CalleVex.UI;
using Facebook;
using System.Windows.Interop;

namespace CalleVex.Network.ToWeb
{
    
    public partial class ToWebDialog
    {
        /// <summary>
        /// Handlers are kept in _toWebEvent and changed under a lock on this dialog; they receive
        /// the dialog and the average upload percent computed in ToWebDialog_Unloaded and
        /// item_PropertyChanged.
        /// </summary>
        public event ToWebProgressDelegate ToWebProgress
        {
            add
            {
                lock (this)
                {
                    _toWebEvent += value;
                }
            }

            remove
            {
                lock (this)
                {
                    _toWebEvent -= value;
                }
            }
        }

        /// <summary>
        /// Shared by every dialog instance and by the static GetAvailableWebSite; it is the list
        /// box's ItemsSource and its order is the on-screen order. A plain List raises no change
        /// notifications, so the handlers that edit it after construction call
        /// ui_lbxLoginPanels.Items.Refresh to update the view.
        /// </summary>
        static List<ToWebSiteItem> WebSiteList = new List<ToWebSiteItem>();

        /// <summary>
        /// Key and IV for DecryptString, turned into bytes with ASCII, one byte per character.
        /// RijndaelManaged accepts keys of 16, 24 or 32 bytes and, with its default 128-bit block,
        /// a 16-byte IV, so these strings must keep such lengths or the Key and IV setters throw.
        /// </summary>
        private const string _rgbKey = "PLACEHOLDER_KEY_32_CHARACTERS___";
        private const string _rgbIV = "PLACEHOLDER_IV16";
        /// <summary>
        /// Backing delegate for ToWebProgress; null while nobody listens, which is why every raise
        /// checks it first.
        /// </summary>
        private ToWebProgressDelegate _toWebEvent;
        
        /// <summary>
        /// Last known progress per site type for the uploads that were running when the dialog
        /// unloaded. Loaded clears it and item_PropertyChanged only updates keys already present,
        /// so progress reaches ToWebProgress only while the dialog is unloaded.
        /// </summary>
        Dictionary<WebApiType, double>  _uploadingTable             = new Dictionary<WebApiType,double>();
        /// <summary>
        /// Lets ToWebDialog_Loaded subscribe to frame and registry events on the first load only;
        /// Loaded can fire again each time the element is reattached, and repeated subscriptions
        /// would run each handler several times.
        /// </summary>
        bool                            _isFirstPopup               = true;
        bool                            _isKiesClose                = false;
        /// <summary>
        /// True from a left-button press on the list box until the button is released, a drag
        /// finishes or fails, or the press turns out to be on a scroll bar; PreviewMouseMove starts
        /// a drag only while it is set.
        /// </summary>
        bool                            _dragStarted                = false;
        /// <summary>
        /// Press position in dialog coordinates; PreviewMouseMove measures the pointer's distance
        /// from it to apply the 4-unit drag threshold.
        /// </summary>
        Point                           _mouseStartPos              = new Point();
        /// <summary>
        /// Resolved once by InitDeviceManager; stays null when no IDeviceManagement service is
        /// registered, and then no device events reach this dialog.
        /// </summary>
        IDeviceManagement               _deviceManager              = null;
        /// <summary>
        /// Connections whose OpenStateEvent this dialog subscribed to on DiscoveryStart;
        /// OnOpenState ignores any connection not in this list and drops one from it when it opens.
        /// </summary>
        List<IDeviceConnection>         _deviceConnectionList       = new List<IDeviceConnection>();

        /// <summary>
        /// Set after itemAnimateEnd narrows the dialog, so the 100-unit width reduction happens at
        /// most once per instance.
        /// </summary>
        bool bMouseMoveFlag = false;

        /// <summary>
        /// InitializeComponent must run first because every later step touches ui_lbxLoginPanels or
        /// other named elements built from the markup.
        /// </summary>
        public ToWebDialog()
        {
            InitializeComponent();

            InitDeviceManager();

            // Loaded and Unloaded drive the progress table: Unloaded fills it from running uploads
            // and Loaded empties it again.
            this.Loaded += new RoutedEventHandler(ToWebDialog_Loaded);
            this.Unloaded += new RoutedEventHandler(ToWebDialog_Unloaded);

            this.KeyDown += new KeyEventHandler(ToWebDialog_KeyDown);

            // Binds the list box to the shared static list, so all dialog instances and
            // GetAvailableWebSite see the same panel objects.
            ui_lbxLoginPanels.ItemsSource = WebSiteList;
            
            // Drag reordering: the left-button press records the start point and selects the hit
            // panel, the move handler starts DoDragDrop past the threshold, mouse-up cancels,
            // DragEnter offers Copy, and Drop on empty list space moves the dragged panel to the
            // end.
            ui_lbxLoginPanels.PreviewMouseLeftButtonDown    += new MouseButtonEventHandler(ui_lbxLoginPanels_PreviewMouseLeftButtonDown);
            ui_lbxLoginPanels.PreviewMouseMove              += new MouseEventHandler(ui_lbxLoginPanels_PreviewMouseMove);
            ui_lbxLoginPanels.PreviewMouseUp                += new MouseButtonEventHandler(ui_lbxLoginPanels_PreviewMouseUp);
            ui_lbxLoginPanels.DragEnter                     += new DragEventHandler(ui_lbxLoginPanels_DragEnter);
            ui_lbxLoginPanels.Drop                          += new DragEventHandler(ui_lbxLoginPanels_Drop);
            // Without AllowDrop the list box would not receive DragEnter or Drop at all.
            ui_lbxLoginPanels.AllowDrop = true;

            // Candidates are collected in newWebSiteList in creation order and copied into
            // WebSiteList afterwards in the fixed order below; newWebSiteItem is reused for each
            // candidate.
            ToWebSiteItem newWebSiteItem = null;
            List<ToWebSiteItem> newWebSiteList = new List<ToWebSiteItem>();

            // Region "CN" offers only Kaixin and RenRen; any other region offers Flickr, Picasa,
            // YouTube, Facebook and Myspace, plus Daum and NaverBlog when the region is "KR". Each
            // site also needs its show flag from RegistryManager.IsToWebShow.
            if (CheckChina())
            {
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.kaixin))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.Kaixin);
                    // Kaixin, RenRen, Daum, NaverBlog, YouTube, Facebook and Myspace panels use an
                    // ID and password login; only Flickr and Picasa set UseBrowserLogin instead.
                    newWebSiteItem.UseIDandPassword = true;
                    newWebSiteItem.UseBrowserLogin = false;
                    // Every panel gets the same seven handlers; RegistryManager_RegistryChanged
                    // repeats this wiring for panels it adds later, so a new handler has to be
                    // added in both places.
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    // Goes to the candidate list only; WebSiteList receives it in the ordering
                    // pass below.
                    newWebSiteList.Add(newWebSiteItem);
                }

                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.renren))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.RenRen);
                    newWebSiteItem.UseIDandPassword = true;
                    newWebSiteItem.UseBrowserLogin = false;
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    newWebSiteList.Add(newWebSiteItem);
                }
            }
            else
            {
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.flickr))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.Flickr);
                    // Flickr and Picasa sign in through a browser rather than with an ID and
                    // password pair.
                    newWebSiteItem.UseIDandPassword = false;
                    newWebSiteItem.UseBrowserLogin = true;
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    newWebSiteList.Add(newWebSiteItem);
                }

                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.picasa))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.Picasa);
                    newWebSiteItem.UseIDandPassword = false;
                    newWebSiteItem.UseBrowserLogin = true;
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    newWebSiteList.Add(newWebSiteItem);
                }

                // Daum and NaverBlog are offered only when CheckDomesticSetting finds region "KR".
                if (CheckDomesticSetting())
                {
                    if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.daum))
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.Daum);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                        newWebSiteList.Add(newWebSiteItem);
                    }

                    if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.navermyblog))
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.NaverBlog);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                        newWebSiteList.Add(newWebSiteItem);
                    }
                }

                // YouTube, Facebook and Myspace are offered in every region other than "CN", each
                // still gated by its own show flag.
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.youtube))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.YouTube);
                    newWebSiteItem.UseIDandPassword = true;
                    newWebSiteItem.UseBrowserLogin = false;
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    newWebSiteList.Add(newWebSiteItem);
                };

                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.Facebook))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.Facebook);
                    newWebSiteItem.UseIDandPassword = true;
                    newWebSiteItem.UseBrowserLogin = false;
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    newWebSiteList.Add(newWebSiteItem);
                }

                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.Myspace))
                {
                    newWebSiteItem = new ToWebSiteItem(WebApiType.Myspace);
                    newWebSiteItem.UseIDandPassword = true;
                    newWebSiteItem.UseBrowserLogin = false;
                    newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                    newWebSiteItem.Drop += new System.Windows.DragEventHandler(item_Drop);
                    newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                    newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                    newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                    newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                    newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);

                    newWebSiteList.Add(newWebSiteItem);
                }
            }

            // Sets the display order whatever order the candidates were created in: the outer loop
            // walks these names and the inner loop copies each candidate whose SiteName equals the
            // current name. For example, if the Kaixin and RenRen panels report SiteName "Kaixin"
            // and "RenRen", creation order Kaixin, RenRen becomes RenRen, Kaixin. A candidate
            // whose SiteName matches no name here is not added to WebSiteList.
            string[] websiteListOrder = new string[]{"RenRen","Kaixin","Daum","NaverBlog","Flickr","YouTube","Facebook","Myspace"};
            if(websiteListOrder != null && websiteListOrder.Length > 0)
            {
                for(int i = 0; i < websiteListOrder.Length; i++)
                {
                    foreach(ToWebSiteItem item in newWebSiteList)
                    {
                        if(websiteListOrder[i]==item.SiteName)
                        {
                            WebSiteList.Add(item);
                            if(WebSiteList.Count>2)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Writes the resulting order to the registry so the stored order matches what the list
            // box shows from the start.
            UpdateSiteOrderValue();

            // 리스너 추가
            WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
        }

        void item_DragOver(object sender, DragEventArgs e)
        {
            
        }

        /// <summary>
        /// Returns early while any visible panel (general grid opacity above 0) still holds a mouse
        /// enter or leave animation; once none does, the dialog is narrowed by 100, only the first
        /// time.
        /// </summary>
        void itemAnimateEnd()
        {
            foreach (ToWebSiteItem item in ui_lbxLoginPanels.Items)
            {
                if (item.ui_grdGeneral.Opacity > 0)
                {
                    if (item.MouseEnterAnimation != null)
                    {
                        return;
                    }
                    else if (item.MouseLeaveAnimation != null)
                    {
                        return;
                    }
                }
            }

            if (bMouseMoveFlag == false)
            {
                this.Width = this.Width - 100;
                bMouseMoveFlag = true;
            }

        }

        void item_CompletedLeaveAnimationEvent()
        {
            if (!_dragStarted)
            {
                bool i = IsUploading;
            }
        }

        void item_DragLeave(object sender, DragEventArgs e)
        {

        }

        void item_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        void ui_bdrSetting_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        void tempgrid_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        void tempgrid_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        void ui_bdrSetting_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        // WebpannelList 순서가 변경 되었을 경우
        private void UpdateSiteOrderValue()
        {
            // Builds a comma-separated list of quoted site names in display order; for example
            // panels Flickr, YouTube and Facebook give "Flickr","YouTube","Facebook" with the
            // quotes included. The emptiness test detects the first element so no comma is placed
            // in front of it.
            string websiteListOrder = "";
            foreach (ToWebSiteItem item in WebSiteList)
            {
                if (websiteListOrder.Equals(""))
                {
                    websiteListOrder = "\"" + item.SiteName + "\"";
                }
                else
                {
                    websiteListOrder = websiteListOrder + ",\"" + item.SiteName + "\"";
                }
            }
            // Called after construction, after every drop and after every registry-driven add or
            // remove, so the stored order follows WebSiteList.
            RegistryManager.SetToWebSiteItemOrder(websiteListOrder);
        }

        
        /// <summary>
        /// Returns null, not an empty list, when dataList is null or empty, so callers must test
        /// for null. Each Image entry adds the setting of every listed panel except Daum and
        /// YouTube, each Video entry adds Daum, YouTube and NaverBlog, other content types add
        /// nothing, and duplicates are kept. For example [Image, Video] with panels Flickr,
        /// YouTube, NaverBlog gives flickr, navermyblog, youtube, navermyblog. The answer depends
        /// on whichever dialog filled the static WebSiteList.
        /// </summary>
        public static List<RegistryManager.SettingToWebType> GetAvailableWebSite(List<EContentsType> dataList)
        {
            if (dataList == null || dataList.Count == 0)
            {
                return null;
            }

            List<RegistryManager.SettingToWebType> resultList = new List<RegistryManager.SettingToWebType>();
            // Each entry of dataList triggers a full scan of WebSiteList, so a content type listed
            // twice adds its sites twice.
            foreach (EContentsType type in dataList)
            {
                if (type == EContentsType.Image)
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item.SiteType == WebApiType.Flickr)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.flickr);
                        }

                        else if (item.SiteType == WebApiType.Picasa)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.picasa);
                        }

                        else if (item.SiteType == WebApiType.Kaixin)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.kaixin);
                        }

                        else if (item.SiteType == WebApiType.RenRen)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.renren);
                        }

                        else if (item.SiteType == WebApiType.Facebook)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.Facebook);
                        }

                        else if (item.SiteType == WebApiType.NaverBlog)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.navermyblog);
                        }

                        else if (item.SiteType == WebApiType.Myspace)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.Myspace);
                        }
                    }

                }
                else if (type == EContentsType.Video)
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item.SiteType == WebApiType.Daum)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.daum);
                        }

                        else if (item.SiteType == WebApiType.YouTube)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.youtube);
                        }

                        else if (item.SiteType == WebApiType.NaverBlog)
                        {
                            resultList.Add(RegistryManager.SettingToWebType.navermyblog);
                        }
                    }
                }
            }
            return resultList;
        }

        /// <summary>
        /// Calls Cancel on every panel in the static list, which is shared by all dialog instances.
        /// </summary>
        public void DeInitialize()
        {
            foreach (ToWebSiteItem item in WebSiteList)
            {
                item.Cancel();
            }
        }
        
        /// <summary>
        /// True only when RegistryManager.Region equals "KR". An empty region skips the test and a
        /// null region fails the comparison, so both give false.
        /// </summary>
        private bool CheckDomesticSetting()
        {
            string region = null;
            bool bCheck = false;
            if ((region = RegistryManager.Region) != String.Empty)
            {
                try
                {
                    if (region == "KR")
                        bCheck = true;
                    else
                        bCheck = false;
                }
                catch
                {
                    bCheck = true;
                }
            }
            return bCheck;
        }

        /// <summary>
        /// Same test as CheckDomesticSetting but for "CN"; the constructor and
        /// RegistryManager_RegistryChanged both check this first, so a "CN" region never reaches
        /// the Daum and NaverBlog branch.
        /// </summary>
        private bool CheckChina()
        {
            string region = null;
            bool bCheck = false;
            if ((region = RegistryManager.Region) != String.Empty)
            {
                try
                {
                    if (region == "CN")
                        bCheck = true;
                    else
                        bCheck = false;
                }
                catch
                {
                    bCheck = true;
                }
            }
            return bCheck;
        }

        private void ToWebDialog_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Acts only on Progress changes and only while _uploadingTable has entries, which is
        /// between Unloaded and the next Loaded; sites that were not uploading at Unloaded are not
        /// in the table and are ignored.
        /// </summary>
        void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Progress")
            {
                if (_uploadingTable.Count > 0)
                {
                    ToWebSiteItem siteItem = sender as ToWebSiteItem;
                    if (_uploadingTable.ContainsKey(siteItem.SiteType))
                    {
                        // A Progress of zero or below is stored as 100. Example: with Flickr at 40
                        // and YouTube at 80 in the table, YouTube reporting 0 makes the entries 40
                        // and 100 and the event reports (40 + 100) / 2 = 70.
                        if(siteItem.Progress > 0)
                        {
                            _uploadingTable[siteItem.SiteType] = siteItem.Progress;
                        }
                        else
                        {
                            _uploadingTable[siteItem.SiteType] = 100;
                        }
                    }

                    // The average covers every tracked site, not only the one that changed, so
                    // listeners always get one combined figure.
                    if (_toWebEvent != null)
                    {
                        double totalPercent = 0;
                        foreach (double percent in _uploadingTable.Values)
                        {
                            totalPercent += percent;
                        }

                        if (_uploadingTable.Count > 0)
                        {
                            _toWebEvent(this, totalPercent / _uploadingTable.Count);
                        }
                    }
                }
            }
        }
        
        #region - FlickrLogIn event handler -

        /// <summary>
        /// Clearing the table here stops progress forwarding while the dialog is visible, and the
        /// next Unloaded builds it afresh from the uploads running then.
        /// </summary>
        void ToWebDialog_Loaded(object sender, RoutedEventArgs e)
        {
                _uploadingTable.Clear();

                if (_isFirstPopup)
                {
                    // The SubFrame comes from MainSubFrameProperty and may be null; then only the
                    // registry handler is subscribed, and since _isFirstPopup is cleared
                    // regardless, later loads do not retry the frame subscriptions.
                    SubFrame mainFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);
                    if (mainFrame != null)
                    {
                        mainFrame.PreviewClose  += new FeedbackEventHandler(mainFrame_PreviewClose);
                        mainFrame.Closed += new SubFrameCloseEventHandler(mainFrame_Closed);
                        mainFrame.MainCanvasSizeChanged += new MainCanvasSizeEventHandler(OnMainCanvasSizeChanged);
                    }

                    // From here on any registry change runs RegistryManager_RegistryChanged, which
                    // rebuilds the panel set from the show flags.
                    RegistryManager.RegistryChanged += new RegistryEventHandler(RegistryManager_RegistryChanged);

                    _isFirstPopup = false;
                }
        }

        private void mainFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            // Records the flag from the frame's close arguments in _isKiesClose.
            _isKiesClose = args.IsKiesClose;
        }

        void OnMainCanvasSizeChanged(object sender, MainCanvasSizeEventArgs args)
        {
            SubFrame subFrame = (SubFrame)this.GetValue(DependencyProperties.MainSubFrameProperty);

        }

        /// <summary>
        /// Snapshots each uploading panel's progress and, if any upload runs and a listener exists,
        /// raises ToWebProgress at once with the average. For example Flickr at 30 and Facebook at
        /// 90 give 60; with no upload running no event is raised. Dictionary.Add throws on a
        /// repeated key, so two uploading panels sharing a SiteType would stop this handler.
        /// </summary>
        void ToWebDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            _uploadingTable.Clear();

            double totalPercent = 0d;
            foreach (ToWebSiteItem item in WebSiteList)
            {
                if ((item != null) && ((item.IsUploading == true)))
                {
                    totalPercent += item.Progress;
                    _uploadingTable.Add(item.SiteType, item.Progress);
                }
            }

            if (_uploadingTable.Count > 0 && _toWebEvent != null)
            {
                _toWebEvent(this, totalPercent / _uploadingTable.Count);
            }

        }

        /// <summary>
        /// Asks the user only when some panel is still uploading; answering No sets ContinueEvent
        /// to false so the frame stays open, while Yes, or no running upload, lets the close go
        /// ahead.
        /// </summary>
        void mainFrame_PreviewClose(object obj, FeedbackEventArgs args)
        {
            bool isUploading = false;
            foreach (ToWebSiteItem item in WebSiteList)
            {
                if (item != null && item.IsUploading == true)
                {
                    isUploading = true;
                    break;
                }
            }

            if (isUploading == true)
            {
                if (WidgetEventAgent.MessageBoxPopup(this, Res.WEB_MSG_Close_Uploading, MessageBoxOption.YesNo) == MessageBoxResult.No)
                {
                    args.ContinueEvent = false;
                }
            }
        }

        /// <summary>
        /// Reacts only to events addressed to WidgetEventDestination.ToWebSite; login events whose
        /// arguments are not TowebLogInEventArgs are dropped.
        /// </summary>
        void WidgetEventAgent_WidgetEventCalled(object sender, WidgetEventArgs args)
        {
            if (args.Destination == WidgetEventDestination.ToWebSite)
            {
                if (args.EventName == WidgetEventName.ToWebDefaultLogInEvent || args.EventName == WidgetEventName.ToWebLogInPanelClosed)
                {
                    TowebLogInEventArgs lea = args as TowebLogInEventArgs;
                    if (lea == null)
                    {
                        return;
                    }

                    // Logs in again the first Flickr or Picasa panel in display order after
                    // clearing its ID. The handler is detached around Login, so a widget event
                    // raised synchronously during Login does not re-enter this method; removal
                    // works with a new delegate because delegate equality compares target and
                    // method.
                    foreach(ToWebSiteItem item in WebSiteList)
                    {
                        if(item.SiteType == WebApiType.Flickr || item.SiteType == WebApiType.Picasa)
                        {
                            WidgetEventAgent.WidgetEventCalled -= new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
                            item.ID = "";
                            item.Login();
                            WidgetEventAgent.WidgetEventCalled += new WidgetEventHandler(WidgetEventAgent_WidgetEventCalled);
                            break;
                        }
                    }
                }

                else if (args.EventName == WidgetEventName.RegUserInfoEvnet || args.EventName == WidgetEventName.TowebLoadingPanelInfo)
                {
                    TowebLogInEventArgs lea = args as TowebLogInEventArgs;
                    if (lea == null)
                    {
                        return;
                    }

                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item.SiteType == WebApiType.Flickr)
                        {
                            string siteInfoPW = ToWebSiteItem.DecryptString(lea.Password);
                            break;
                        }
                    }
                }
                else if (args.EventName == WidgetEventName.ContentsTransWeb)
                {
                    // Maps the event's registry site setting to the matching WebApiType and passes
                    // the file list to the first panel of that type; the loop stops there, so no
                    // other panel receives the files.
                    ContentsMgrFileToWebEvent toWebFileEventArgs = args as ContentsMgrFileToWebEvent;
                    foreach(ToWebSiteItem item in WebSiteList)
                    {
                        WebApiType webApiType = new WebApiType();
                        if(toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.daum)
                        {
                            webApiType = WebApiType.Daum;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.navermyblog)
                        {
                            webApiType = WebApiType.NaverBlog;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.flickr)
                        {
                            webApiType = WebApiType.Flickr;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.picasa)
                        {
                            webApiType = WebApiType.Picasa;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.youtube)
                        {
                            webApiType = WebApiType.YouTube;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.kaixin)
                        {
                            webApiType = WebApiType.Kaixin;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.renren)
                        {
                            webApiType = WebApiType.RenRen;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.Facebook)
                        {
                            webApiType = WebApiType.Facebook;
                        }
                        else if (toWebFileEventArgs.SiteType == RegistryManager.SettingToWebType.Myspace)
                        {
                            webApiType = WebApiType.Myspace;
                        }
                        // Only a panel whose SiteType equals the mapped type takes the files; when
                        // none matches, the files are not delivered anywhere.
                        if (item.SiteType.Equals(webApiType))
                        {
                            item.ContentsToWebFile(toWebFileEventArgs.fileList);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Reconciles WebSiteList with the registry after a settings change, one section per site
        /// of the current region group. An enabled site that already has a panel keeps it, an
        /// enabled site without one gets a new panel appended with the constructor's handler
        /// wiring, and a disabled site is unregistered from WebApiManager and its panel removed.
        /// Panels of the other region group are not touched.
        /// </summary>
        void RegistryManager_RegistryChanged()
        {
            ToWebSiteItem newWebSiteItem = null;
            // bFlag records whether the current section found its panel; it is reset to false
            // after each section so the next search starts clean.
            bool bFlag = false;

            if (CheckChina())
            {
                #region Kaixin
                // For Kaixin, RenRen, Daum, NaverBlog and YouTube an existing panel's ID is
                // reloaded from the registry, picking up an account changed in settings.
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.kaixin))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Kaixin)
                        {
                            bFlag = true;
                            item.ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.kaixin);
                            break;
                        }
                    }

                    // A new panel goes to the end of WebSiteList, not to its slot in the
                    // constructor's fixed order, and UpdateSiteOrderValue then stores that
                    // position. For example, disabling and then enabling YouTube with panels
                    // Flickr, YouTube, Facebook ends with Flickr, Facebook, YouTube.
                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.Kaixin);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    // Unregister runs even when no panel of this type exists; the panel found is
                    // removed after the search loop, since changing a List inside its own foreach
                    // throws InvalidOperationException.
                    WebApiManager.Unregister(WebApiType.Kaixin);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Kaixin)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion

                #region RenRen
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.renren))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.RenRen)
                        {
                            bFlag = true;
                            item.ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.renren);
                            break;
                        }
                    }

                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.RenRen);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    WebApiManager.Unregister(WebApiType.RenRen);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.RenRen)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion
            }
            else
            {
                #region Flickr
                // Flickr, Picasa, Facebook and Myspace panels that already exist are left
                // unchanged; their IDs are not reloaded here.
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.flickr ))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Flickr)
                        {
                            bFlag = true;
                            break;
                        }
                    }

                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.Flickr);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = false;
                        newWebSiteItem.UseBrowserLogin = true;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    WebApiManager.Unregister(WebApiType.Flickr);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Flickr)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion

                #region Picasa
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.picasa))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Picasa)
                        {
                            bFlag = true;
                            break;
                        }
                    }

                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.Picasa);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = false;
                        newWebSiteItem.UseBrowserLogin = true;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    WebApiManager.Unregister(WebApiType.Picasa);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Picasa)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion

                // Daum and NaverBlog sections run only for region "KR"; in other regions an
                // existing Daum or NaverBlog panel stays in the list untouched.
                if (CheckDomesticSetting())
                {
                    #region Daum
                    if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.daum))
                    {
                        foreach (ToWebSiteItem item in WebSiteList)
                        {
                            if (item != null && item.SiteType == WebApiType.Daum)
                            {
                                bFlag = true;
                                item.ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.daum);
                                break;
                            }
                        }

                        if (bFlag == false)
                        {
                            newWebSiteItem = new ToWebSiteItem(WebApiType.Daum);
                            WebSiteList.Add(newWebSiteItem);
                            newWebSiteItem.UseIDandPassword = true;
                            newWebSiteItem.UseBrowserLogin = false;
                            newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                            newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                            newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                            newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                            newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                            newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                            newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                        }
                    }
                    else
                    {
                        WebApiManager.Unregister(WebApiType.Daum);
                        foreach (ToWebSiteItem item in WebSiteList)
                        {
                            if (item != null && item.SiteType == WebApiType.Daum)
                            {
                                bFlag = true;
                                newWebSiteItem = item;
                                break;
                            }
                        }

                        if (bFlag == true)
                        {
                            // Daum and NaverBlog removals also detach item_PropertyChanged, so the
                            // removed panel stops updating _uploadingTable and raising
                            // ToWebProgress.
                            newWebSiteItem.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
                            WebSiteList.Remove(newWebSiteItem);
                        }
                    }

                    bFlag = false;
                    #endregion

                    #region NaverBlog
                    if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.navermyblog))
                    {
                        foreach (ToWebSiteItem item in WebSiteList)
                        {
                            if (item != null && item.SiteType == WebApiType.NaverBlog)
                            {
                                bFlag = true;
                                item.ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.navermyblog);
                                break;
                            }
                        }

                        if (bFlag == false)
                        {
                            newWebSiteItem = new ToWebSiteItem(WebApiType.NaverBlog);
                            WebSiteList.Add(newWebSiteItem);
                            newWebSiteItem.UseIDandPassword = true;
                            newWebSiteItem.UseBrowserLogin = false;
                            newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                            newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                            newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                            newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                            newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                            newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                            newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                        }
                    }
                    else
                    {
                        WebApiManager.Unregister(WebApiType.NaverBlog);
                        foreach (ToWebSiteItem item in WebSiteList)
                        {
                            if (item != null && item.SiteType == WebApiType.NaverBlog)
                            {
                                bFlag = true;
                                newWebSiteItem = item;
                                break;
                            }
                        }

                        if (bFlag == true && newWebSiteItem != null)
                        {
                            newWebSiteItem.PropertyChanged -= new PropertyChangedEventHandler(item_PropertyChanged);
                            WebSiteList.Remove(newWebSiteItem);
                        }
                    }

                    bFlag = false;
                    #endregion
                }

                #region YouTube
                // YouTube runs for every region other than "CN", like Facebook and Myspace below.
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.youtube))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.YouTube)
                        {
                            bFlag = true;
                            item.ID = RegistryManager.GetToWebUserID(RegistryManager.SettingToWebType.youtube);
                            break;
                        }
                    }

                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.YouTube);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    WebApiManager.Unregister(WebApiType.YouTube);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.YouTube)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion

                #region Facebook
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.Facebook))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Facebook)
                        {
                            bFlag = true;
                            break;
                        }
                    }

                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.Facebook);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    WebApiManager.Unregister(WebApiType.Facebook);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Facebook)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion

                #region Myspace
                if (RegistryManager.IsToWebShow(RegistryManager.SettingToWebType.Myspace))
                {
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Myspace)
                        {
                            bFlag = true;
                            break;
                        }
                    }

                    if (bFlag == false)
                    {
                        newWebSiteItem = new ToWebSiteItem(WebApiType.Myspace);
                        WebSiteList.Add(newWebSiteItem);
                        newWebSiteItem.UseIDandPassword = true;
                        newWebSiteItem.UseBrowserLogin = false;
                        newWebSiteItem.PropertyChanged += new PropertyChangedEventHandler(item_PropertyChanged);
                        newWebSiteItem.Drop += new DragEventHandler(item_Drop);
                        newWebSiteItem.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                        newWebSiteItem.DragOver += new DragEventHandler(item_DragOver);
                        newWebSiteItem.DragLeave += new DragEventHandler(item_DragLeave);
                        newWebSiteItem.MouseLeave += new MouseEventHandler(item_MouseLeave);
                        newWebSiteItem.MouseMove += new MouseEventHandler(item_MouseMove);
                    }
                }
                else
                {
                    WebApiManager.Unregister(WebApiType.Myspace);
                    foreach (ToWebSiteItem item in WebSiteList)
                    {
                        if (item != null && item.SiteType == WebApiType.Myspace)
                        {
                            bFlag = true;
                            newWebSiteItem = item;
                            break;
                        }
                    }

                    if (bFlag == true)
                    {
                        WebSiteList.Remove(newWebSiteItem);
                    }
                }

                bFlag = false;
                #endregion
            }

            // Stores the new order and refreshes the list box because the plain List does not tell
            // the binding about these adds and removes.
            UpdateSiteOrderValue();

            ui_lbxLoginPanels.Items.Refresh();
        }
        
        void item_LoginStatusChangedEvent(int Sitenum, string sitetype, bool LoginStatus)
        {
            
        }
        
        void item_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Hands out the list box itself, so callers work on the same control, items and handlers
        /// this dialog uses.
        /// </summary>
        public ListBox GetLoginPanel()
        {
            return ui_lbxLoginPanels;
        }

        /// <summary>
        /// Returns an empty input unchanged; otherwise Base64-decodes it and decrypts it with
        /// Rijndael using the ASCII key and IV in the default CBC mode with PKCS7 padding, reading
        /// the text through a StreamReader with its default UTF-8 decoding. Invalid Base64 throws
        /// FormatException, a wrong key or damaged data typically fails the padding check with
        /// CryptographicException, and null reaches FromBase64String and throws
        /// ArgumentNullException; finally still runs first.
        /// </summary>
        private string DecryptString(string inputText)
        {
            if (inputText == String.Empty)
                return inputText;

            MemoryStream memStream = null;
            CryptoStream crptStream = null;
            StreamReader stmReader = null;
            RijndaelManaged rijnMgr = null;
            string outputString = null;

            try
            {
                rijnMgr = new RijndaelManaged();
                rijnMgr.Key = System.Text.Encoding.ASCII.GetBytes(_rgbKey);
                rijnMgr.IV = System.Text.Encoding.ASCII.GetBytes(_rgbIV);

                // The key and IV set just above are passed again explicitly, so the decryptor uses
                // exactly these bytes.
                ICryptoTransform transform = rijnMgr.CreateDecryptor(rijnMgr.Key, rijnMgr.IV);

                memStream = new MemoryStream(System.Convert.FromBase64String(inputText));
                crptStream = new CryptoStream(memStream, transform, CryptoStreamMode.Read);
                stmReader = new StreamReader(crptStream);
                // ReadToEnd pulls all blocks through the CryptoStream; the padding is checked on
                // the last block, so a decryption error surfaces here.
                outputString = stmReader.ReadToEnd();
            }
            finally
            {
                // Streams close from the outermost wrapper inward, and Clear releases the key
                // material held by the algorithm object, also when decryption threw.
                if (stmReader != null)
                {
                    stmReader.Close();
                }
                if (crptStream != null)
                {
                    crptStream.Close();
                }
                if (memStream != null)
                {
                    memStream.Close();
                }
                if (rijnMgr != null)
                {
                    rijnMgr.Clear();
                }
            }

            return outputString;
        }

        public void TowebMouseEnter()
        {
        }

        public void ToWebSiteMouseEnter(ToWebSiteItem _overItem)
        {
        }
        
        #region Drag & Drop Event
        /// <summary>
        /// Handles a drop on a panel. The visual tree is walked up from the element under the
        /// pointer to its ListBoxItem, whose DataContext is the target panel; the dragged panel
        /// comes from the "ToWebSiteItem" data set in PreviewMouseMove.
        /// </summary>
        private void item_Drop(object sender, DragEventArgs e)
        {
            
            OBRARENLogger.Log("item_Drop");
            if (e.Effects != DragDropEffects.None)
            {
                if ((e.Data.GetDataPresent("ToWebSiteItem")))
                {
                    DependencyObject obj = (DependencyObject)e.OriginalSource;
                    while ((obj != null) && (!(obj is ListBoxItem)))
                    {
                        obj = VisualTreeHelper.GetParent(obj);
                    }
                    ListBoxItem listDrop = (ListBoxItem)obj;
                    ToWebSiteItem dropItem = (ToWebSiteItem)listDrop.DataContext;
                    ToWebSiteItem data = (ToWebSiteItem)e.Data.GetData("ToWebSiteItem");
                    int dropIndex = 0;

                    // A missing target or dragged panel ends the drop without changing the list or
                    // marking the event handled.
                    if (data == null || dropItem == null)
                    {
                        return;
                    }

                    // The target index is taken before the dragged panel is removed, so a panel
                    // dragged down lands after the target and one dragged up lands before it. For
                    // example in A, B, C, D dropping D on B gives index 1 and A, D, B, C; dropping
                    // A on C gives index 2, removal leaves B, C, D, and the result is B, C, A, D.
                    for (int i=0;i<WebSiteList.Count;i++)
                    {
                        // Panels are matched by SiteName here and in the removal below, so names
                        // must be unique within WebSiteList.
                        if (WebSiteList[i].SiteName == dropItem.SiteName)
                        {
                            dropIndex = i;
                            break;
                        }
                    }

                    for(int i=0; i < WebSiteList.Count; i++)
                    {
                        if (WebSiteList[i].SiteName == data.SiteName)
                        {
                            WebSiteList.RemoveAt(i);
                            break;
                        }
                    }

                    WebSiteList.Insert(dropIndex, data);

                    UpdateSiteOrderValue();

                    ui_lbxLoginPanels.Items.Refresh();

                    // Marking the drop handled keeps the list box's Drop handler, attached with
                    // +=, from also running and moving the panel to the end.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Runs for drops on list space outside any panel: the dragged panel is removed by SiteName
        /// and appended, so dropping A from A, B, C gives B, C, A.
        /// </summary>
        private void ui_lbxLoginPanels_Drop(object sender, DragEventArgs e)
        {
            if (e.Effects != DragDropEffects.None)
            {
                if ((e.Data.GetDataPresent("ToWebSiteItem")))
                {
                    ToWebSiteItem data = (ToWebSiteItem)e.Data.GetData("ToWebSiteItem");

                    foreach(ToWebSiteItem item in WebSiteList)
                    {
                        if (item.SiteName == data.SiteName)
                        {
                            WebSiteList.Remove(item);
                            break;
                        }
                    }

                    WebSiteList.Add(data);
                    UpdateSiteOrderValue();
                    ui_lbxLoginPanels.Items.Refresh();
                }
            }
        }

        /// <summary>
        /// Offers a copy effect only for "ToWebSiteItem" data; other data leave Effects as they
        /// arrived.
        /// </summary>
        private void ui_lbxLoginPanels_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("ToWebSiteItem"))
            {
                e.Effects = DragDropEffects.Copy;
            }
        }

        private void ui_lbxLoginPanels_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button without moving far enough disarms the drag.
            _dragStarted = false;
        }

        /// <summary>
        /// Starts the drag once the pointer has moved more than 4 units on either axis from the
        /// press point; for example a press at (10, 10) and a move to (13, 15) starts it because
        /// the Y change is 5.
        /// </summary>
        private void ui_lbxLoginPanels_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (_dragStarted && sender is ListBox)
            {
                Point p = e.GetPosition(this);

                if (Math.Abs(_mouseStartPos.X - p.X) > 4 || Math.Abs(_mouseStartPos.Y - p.Y) > 4)
                {
                    // Walks up from the element under the pointer; finding a ScrollBar ancestor
                    // cancels the drag, so pressing and moving on the scroll bar scrolls instead
                    // of dragging a panel.
                    DependencyObject obj = (DependencyObject)e.OriginalSource;
                    while (obj != null)
                    {
                        try
                        {
                            obj = VisualTreeHelper.GetParent(obj);
                        }
                        catch (Exception ex)
                        {
                            break;
                        }

                        if (obj is System.Windows.Controls.Primitives.ScrollBar)
                        {
                            _dragStarted = false;

                            base.OnPreviewMouseMove(e);

                            return;
                        }
                    }

                    ListBox listbox = sender as ListBox;

                    DataObject ddata = new DataObject();
                    // The dragged panel is the list box selection set by the left-button handler;
                    // with nothing selected no drag starts and _dragStarted stays set.
                    if (ui_lbxLoginPanels.SelectedItem == null)
                    {
                        return;
                    }
                    ddata.SetData("ToWebSiteItem", ui_lbxLoginPanels.SelectedItem);

                    if (ddata == null)
                    {
                        _dragStarted = false;
                        return;
                    }

                    // Copy, Move and Link are all allowed so the drop targets, whose DragEnter
                    // picks Copy, accept the drag.
                    DragDropEffects effect = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link;
                    try
                    {
                        // DoDragDrop blocks until the drop ends, and item_Drop or
                        // ui_lbxLoginPanels_Drop reorders the list during that call; clearing
                        // _dragStarted afterwards ends the gesture.
                        DragDrop.DoDragDrop(listbox, ddata, effect);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("PhonebookWidget]DragDrop" + ex.ToString());
                        _dragStarted = false;
                        return;
                    }

                    _dragStarted = false;
                }
            }

            base.OnPreviewMouseMove(e);
        }
        /// <summary>
        /// Returns the nearest visual ancestor whose runtime type is exactly type; subclasses do
        /// not match. If obj is not a visual, GetParent throws, the exception is swallowed and the
        /// method returns null; it also returns null when no ancestor matches.
        /// </summary>
        public DependencyObject GetParentControl(DependencyObject obj, Type type)
        {
            if (obj == null)
            {
                return null;
            }
            DependencyObject parentObj = null;
            try
            {
                parentObj = VisualTreeHelper.GetParent(obj);
            }
            catch (Exception ex)
            {
            }
            while (parentObj != null)
            {
                parentObj = VisualTreeHelper.GetParent(parentObj);
                if ((parentObj != null) && (type == parentObj.GetType()))
                {
                    return parentObj;
                }
            }
            return null;
        }
        /// <summary>
        /// Leaves the press alone while any panel's text field has focus, so clicks and text
        /// selection there are not turned into a drag.
        /// </summary>
        private void ui_lbxLoginPanels_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            foreach(ToWebSiteItem item in WebSiteList)
            {
                if(item.TextFocused == true)
                {
                    return;
                }
            }

            ToWebSiteItem hitItem = null;

            // Finds the panel under the pointer from Mouse.DirectlyOver; if that panel's content
            // grid is hidden the press is ignored, otherwise the panel becomes the list box
            // selection that PreviewMouseMove drags.
            DependencyObject obj = Mouse.DirectlyOver as DependencyObject;

            if (obj != null)
            {
                if (obj is ToWebSiteItem)
                    hitItem = obj as ToWebSiteItem;
                else
                {
                    hitItem = GetParentControl(obj, typeof(ToWebSiteItem)) as ToWebSiteItem;
                    if(hitItem != null)
                    {
                        if(!hitItem.ui_grdContent.IsVisible)
                            return;

                        ui_lbxLoginPanels.SelectedItem = hitItem;
                    }
                }
            }
            
            // The press point is recorded and the drag armed even when no panel was hit;
            // PreviewMouseMove then drags whatever is currently selected, if anything.
            _mouseStartPos = e.GetPosition(this);
            _dragStarted = true;
            base.OnPreviewMouseLeftButtonDown(e);
        }
        #endregion

        /// <summary>
        /// True as soon as any panel in the list box reports IsUploading; mainFrame_PreviewClose
        /// and ToWebDialog_Unloaded make the same check directly on WebSiteList.
        /// </summary>
        public bool IsUploading
        {
            get
            {
                foreach (ToWebSiteItem item in ui_lbxLoginPanels.Items)
                {
                    if (item.IsUploading)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Asks the widget event agent to open the settings popup on the ToWeb tab.
        /// </summary>
        private void ui_btnTowebSetting_Click(object sender, RoutedEventArgs e)
        {
            WidgetEventAgent.CallEvent(this, new PopupSettingEventArgs(SettingTabList.tabToWeb));
        }

        #region – Device Manager –
        /// <summary>
        /// Resolves the device manager only once; if ServiceManager returns null, _deviceManager
        /// stays null and no connection handler is subscribed.
        /// </summary>
        void InitDeviceManager()
        {
            if (_deviceManager == null)
            {
                _deviceManager = ServiceManager.Resolve<IDeviceManagement>();
                if (_deviceManager == null)
                {
                    return;
                }

                _deviceManager.ConnectionEvent += new EventHandler<DeviceManagementEventArgs>(OnConnectionEvent);
            }
        }

        /// <summary>
        /// Logs every event, but only DiscoveryStart does work: each connection of the device taken
        /// from sender gets OpenStateEvent wired to OnOpenState and is tracked in
        /// _deviceConnectionList.
        /// </summary>
        void OnConnectionEvent(object sender, DeviceManagementEventArgs e)
        {
            OBRARENLogger.Log(string.Format("Error Code:{0:D} , Message:{1}", e.ErrorCode, e.EventStringMessage));
            IDevice device = sender as IDevice;

            switch (e.ErrorCode)
            {
                case DeviceManagementErrorCode.DiscoveryStart:
                    foreach (IDeviceConnection cn in device.DeviceConnectionList)
                    {
                        cn.OpenStateEvent += new EventHandler<DeviceConnectionEventArgs>(OnOpenState);
                        _deviceConnectionList.Add(cn);
                    }
                    break;
                case DeviceManagementErrorCode.DeviceConnected:
                case DeviceManagementErrorCode.DeviceDisconnected:
                case DeviceManagementErrorCode.DeviceRemoved:
                case DeviceManagementErrorCode.DeviceStateChanged:
                default:
                    break;
            }
        }

        /// <summary>
        /// Ignores senders that are not connections and connections this dialog does not track.
        /// </summary>
        void OnOpenState(object sender, DeviceConnectionEventArgs e)
        {
            IDeviceConnection connection = sender as IDeviceConnection;
            if (connection == null)
            {
                return;
            }

            switch (e.ErrorCode)
            {
                // When a tracked connection opens it is untracked and unsubscribed, and every
                // panel is told to remove files recorded for that connection ID; later open or
                // close events for it are then ignored.
                case DeviceConnectionErrorCode.ConnectionOpened:
                    if (!_deviceConnectionList.Contains(connection))
                    {
                        break;
                    }
                    _deviceConnectionList.Remove(connection);
                    connection.OpenStateEvent -= new EventHandler<DeviceConnectionEventArgs>(OnOpenState);

                    foreach (UIElement element in ui_lbxLoginPanels.Items)
                    {
                        ToWebSiteItem item = element as ToWebSiteItem;
                        if (item != null)
                        {
                            item.RemoveDeviceFile(connection.DeviceConnectionID);
                        }
                    }
                    break;
                // When a tracked connection closes, the first panel holding a file from it asks
                // the user Yes or No; No adds Res.WEB_MainTitle to e.fromWidgets, which the raiser
                // can read after the handler returns. The connection stays tracked, and later
                // panels are not asked.
                case DeviceConnectionErrorCode.ConnectionClosed:
                    if (!_deviceConnectionList.Contains(connection))
                    {
                        break;
                    }
                    foreach (UIElement element in ui_lbxLoginPanels.Items)
                    {
                        ToWebSiteItem item = element as ToWebSiteItem;
                        if (item != null && item.HasDeviceFile(connection.DeviceConnectionID))
                        {
                            MessageBoxResult result = WidgetEventAgent.MessageBoxPopup(
                                        this,
                                        TypedMessagePanel.MessageType.Question,
                                        Res.WEB_MSG_Disconnect,
                                        Res.WEB_MainTitle,
                                        MessageBoxOption.YesNo);
                            if (result == MessageBoxResult.No)
                                e.fromWidgets.Add(Res.WEB_MainTitle);

                            break;
                        }
                    }
                    break;
                case DeviceConnectionErrorCode.Connecting:
                case DeviceConnectionErrorCode.Connected:
                case DeviceConnectionErrorCode.DownloadCompleted:
                case DeviceConnectionErrorCode.DownloadFailed:
                default:
                    break;
            }
        }
        #endregion

        private void ui_lbxLoginPanels_MouseLeave(object sender, MouseEventArgs e)
        {
            foreach(ToWebSiteItem item in ui_lbxLoginPanels.Items)
            {
                if(item.ui_grdGeneral.Opacity > 0)
                {
                    if(item.MouseEnterAnimation!=null)
                    {
                        return;
                    }
                    else if(item.MouseLeaveAnimation!=null)
                    {
                        return;
                    }
                }
            }
        }

        private void ui_lbxLoginPanels_MouseMove(object sender, MouseEventArgs e)
        {
            
        }
    }
}
