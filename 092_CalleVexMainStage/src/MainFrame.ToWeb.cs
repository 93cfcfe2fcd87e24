/*
 * Builds and maintains the ToWeb side panel of MainFrame: a column of site logo images and a
 * parallel column of login-status icons, both rebuilt from the ToWeb dialog's login list box.
 * Mouse and drag handlers on those icons and on ui_bdrToWeb set the shared IsToWebDragOver flag
 * and show or collapse the border, and each site item's leave animation decides at its end whether
 * the border stays open. Upload progress from the dialog drives ui_pgbToWebUploadProcessing. Key
 * presses go to the selected sub-frame before F1 opens help. Files dropped on the My Computer
 * button either go to DeviceDropCompleted or are raised as a device upload event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xml;

using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.MainStage.Setting;
using CalleVex.UI.Common;
using CalleVex.UI.Events;
using CalleVex.UI.Dialogs;

using CalleVex.Common;
using CalleVex.Common.Util;
using CalleVex.Common.Resources;
using CalleVex.Network.ToWeb;
using CalleVex.Network;
using CalleVex.MainStage.DeviceBrowser;
using System.Security.Cryptography;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces;
using System.Xml.Serialization;
using CalleVex.Services.FileServiceImpl;

namespace CalleVex.MainStage
{
    public partial class MainFrame : UserControl, IWidgetManager, IManageSubFrame
    {
        #region 移擎ToWeb

        /// <summary>
        /// Rebuilds both ToWeb columns from the dialog's login list box and does nothing when that
        /// list box is null. Only ui_stpLoginStatus is cleared here, so a caller that reruns this
        /// method must clear ui_stpToWebIconList first, as ItemContainerGenerator_ItemsChanged
        /// does. Every site gets a status icon, but a site gets a logo only when GetImageLogo
        /// returns non-null, so the two columns can differ in length.
        /// </summary>
        private void SetToWebPanel()
        {
            ListBox listBox = _toWebDialog.GetLoginPanel();
            if (listBox != null)
            {
                ui_stpLoginStatus.Children.Clear();

                // If ItemsSource is not a List<ToWebSiteItem>, the cast gives null and no icons
                // are built, but the ItemsChanged hook at the end is still installed.
                List<ToWebSiteItem> toWebSiteList = listBox.ItemsSource as List<ToWebSiteItem>;

                if (toWebSiteList != null && toWebSiteList.Count > 0)
                {
                    foreach (var item in toWebSiteList)
                    {
                        BitmapImage imgSourceTrue;
                        // Login state is read from SettingService, keyed by the numeric value of
                        // the site's SiteType, rather than from the item's own State.
                        if (SettingService.GetLoginStatus((int)item.SiteType))
                        {
                            imgSourceTrue = new BitmapImage(new Uri("pack://application:,,,/Images/ToWeb/imgStatusLogIn.png"));
                        }
                        else
                        {
                            imgSourceTrue = new BitmapImage(new Uri("pack://application:,,,/Images/ToWeb/imgStatusLogOut.png"));
                        }

                        var imagelogo = item.GetImageLogo();

                        if (imagelogo != null)
                        {
                            #region Add ToWeb BroadcastIconList
                            System.Windows.Controls.Image imgAdd = new System.Windows.Controls.Image();
                            // Tag holds the site item so imgAdd_DragEnter and imgAdd_DragLeave can
                            // find which site to animate.
                            imgAdd.Tag = item;
                            imgAdd.MouseEnter += new MouseEventHandler(imgAdd_MouseEnter);
                            imgAdd.MouseLeave += new MouseEventHandler(imgAdd_MouseLeave);

                            // A binding to the logo object's Source, instead of a one-time
                            // assignment, lets the icon pick up later changes to that property
                            // when they are reported.
                            Binding operationBinding = new Binding("Source");

                            operationBinding.Source = imagelogo;
                            imgAdd.SetBinding(System.Windows.Controls.Image.SourceProperty, operationBinding);

                            imgAdd.Width = 50;
                            imgAdd.Height = 50;
                            imgAdd.Margin = new Thickness(0, 0, 0, 10);

                            // On a drop, the site's own OnGeneralDrop runs first and imgAdd_Drop
                            // after it, in the order they are added. Each -= before += keeps a
                            // handler from being attached twice.
                            imgAdd.Drop -= new DragEventHandler(item.OnGeneralDrop);
                            imgAdd.Drop += new DragEventHandler(item.OnGeneralDrop);

                            imgAdd.DragEnter -= new DragEventHandler(imgAdd_DragEnter);
                            imgAdd.DragEnter += new DragEventHandler(imgAdd_DragEnter);

                            imgAdd.DragLeave -= new DragEventHandler(imgAdd_DragLeave);
                            imgAdd.DragLeave += new DragEventHandler(imgAdd_DragLeave);

                            imgAdd.Drop -= new DragEventHandler(imgAdd_Drop);
                            imgAdd.Drop += new DragEventHandler(imgAdd_Drop);

                            imgAdd.DragOver -= new DragEventHandler(imgAdd_DragOver);
                            imgAdd.DragOver += new DragEventHandler(imgAdd_DragOver);

                            ui_stpToWebIconList.Children.Add(imgAdd);

                            // These container-level handlers sit inside the per-site loop, so they
                            // are registered once for each site with a logo. Removing each one
                            // before adding it back leaves exactly one subscription, both across
                            // the loop and across later rebuilds.
                            ui_stpToWebIconList.DragEnter -= new DragEventHandler(ui_stpToWebIconList_DragOver);
                            ui_stpToWebIconList.DragLeave -= new DragEventHandler(ui_stpToWebIconList_DragLeave);
                            ui_bdrToWeb.MouseLeave -= new MouseEventHandler(ui_bdrToWeb_MouseLeave);
                            ui_bdrToWeb.DragEnter -= new DragEventHandler(ui_bdrToWeb_DragEnter);
                            ui_bdrToWeb.DragLeave -= new DragEventHandler(ui_bdrToWeb_DragLeave);

                            ui_stpToWebIconList.DragEnter += new DragEventHandler(ui_stpToWebIconList_DragOver);
                            ui_stpToWebIconList.DragLeave += new DragEventHandler(ui_stpToWebIconList_DragLeave);
                            ui_bdrToWeb.MouseLeave += new MouseEventHandler(ui_bdrToWeb_MouseLeave);
                            ui_bdrToWeb.DragEnter += new DragEventHandler(ui_bdrToWeb_DragEnter);
                            ui_bdrToWeb.DragLeave += new DragEventHandler(ui_bdrToWeb_DragLeave);

                            // Site items outlive a rebuild, because they stay in the list, so
                            // detaching before attaching stops their events from building up
                            // duplicate subscriptions each time the panel is rebuilt.
                            item.CompletedLeaveAnimationEvent -= new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);
                            item.CompletedLeaveAnimationEvent += new ToWebSiteItem.CompletedLeaveAnimation(item_CompletedLeaveAnimationEvent);

                            item.TowebBorderVisibleEvent -= new ToWebSiteItem.TowebBorderVisible(item_TowebBorderVisibleEvent);
                            item.TowebBorderVisibleEvent += new ToWebSiteItem.TowebBorderVisible(item_TowebBorderVisibleEvent);

                            // A login change reported by the site is passed to
                            // item_LoginStatusChangedEvent, which stores it in SettingService,
                            // where the next rebuild reads it.
                            item.LoginStatusChangedEvent += new ToWebSiteItem.LoginStatusChanged(item_LoginStatusChangedEvent);
                            #endregion
                        }
                        // The status icon is created for every site, including one without a logo,
                        // so ui_stpLoginStatus holds one entry per list item.
                        var imgLoginStatus = new System.Windows.Controls.Image();
                        imgLoginStatus.Width = 50;
                        imgLoginStatus.Height = 50;
                        imgLoginStatus.Margin = new Thickness(5, 0, 0, 10);
                        imgLoginStatus.Source = imgSourceTrue;
                        // Stretch.None draws the pack image at its native size inside the 50x50
                        // box, pinned to the top-right corner.
                        imgLoginStatus.Stretch = Stretch.None;
                        imgLoginStatus.HorizontalAlignment = HorizontalAlignment.Right;
                        imgLoginStatus.VerticalAlignment = VerticalAlignment.Top;

                        // The site item's Tag keeps a reference to its own status icon in the
                        // second column.
                        item.Tag = imgLoginStatus;
                        ui_stpLoginStatus.Children.Add(imgLoginStatus);
                    }
                }

                // Detaching first leaves one ItemsChanged subscription however often this runs.
                // That handler clears the logo column and calls back into this method, so any list
                // change rebuilds both columns.
                listBox.ItemContainerGenerator.ItemsChanged -= new ItemsChangedEventHandler(ItemContainerGenerator_ItemsChanged);
                listBox.ItemContainerGenerator.ItemsChanged += new ItemsChangedEventHandler(ItemContainerGenerator_ItemsChanged);
            }
        }
        private void IconButton_Click(object sender, RoutedEventArgs e)
        {
            PopupSettingService();
        }

        /// <summary>
        /// The same login state is written twice, once under the site type name and once under the
        /// site number. The numeric key is the one SetToWebPanel reads back.
        /// </summary>
        private void item_LoginStatusChangedEvent(int sitenum, string sitetype, bool Loginstatus)
        {
            SettingService.Login(sitetype, Loginstatus);
            SettingService.Login(sitenum, Loginstatus);
        }

        /// <summary>
        /// IsToWebDragOver tracks whether the pointer or a drag is over the ToWeb area, and
        /// item_CompletedLeaveAnimationEvent reads it after an item's leave animation.
        /// </summary>
        private void ui_bdrToWeb_DragLeave(object sender, DragEventArgs e)
        {
            IsToWebDragOver = false;
        }

        private void ui_bdrToWeb_DragEnter(object sender, DragEventArgs e)
        {
            IsToWebDragOver = true;
        }

        private void ui_bdrToWeb_MouseLeave(object sender, MouseEventArgs e)
        {
            IsToWebDragOver = true;
        }

        /// <summary>
        /// The border opens on hover only while the left button is up. With the button held, as
        /// during a drag, opening is left to the drag handlers.
        /// </summary>
        private void imgAdd_MouseEnter(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                IsToWebDragOver = true;
                ui_bdrToWeb.Visibility = Visibility.Visible;
            }

        }
        private void imgAdd_MouseLeave(object sender, MouseEventArgs e)
        {
            IsToWebDragOver = false;
        }

        /// <summary>
        /// Attached to the icon list's DragEnter event in SetToWebPanel. It marks the area as
        /// hovered and reveals the border.
        /// </summary>
        private void ui_stpToWebIconList_DragOver(object sender, DragEventArgs e)
        {
            IsToWebDragOver = true;
            ui_bdrToWeb.Visibility = Visibility.Visible;
        }

        private void ui_stpToWebIconList_DragLeave(object sender, DragEventArgs e)
        {
            IsToWebDragOver = false;
        }

        /// <summary>
        /// A site item raises this event to ask the panel to mark the area as hovered and show the
        /// border.
        /// </summary>
        private void item_TowebBorderVisibleEvent()
        {
            IsToWebDragOver = true;
            ui_bdrToWeb.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Runs when a site item finishes its leave animation. If any site in the list is in Login
        /// state, it returns early and the border keeps its current visibility. Otherwise the
        /// border is collapsed, whatever IsToWebDragOver holds.
        /// </summary>
        private void item_CompletedLeaveAnimationEvent()
        {
            try
            {

                bool needShowToweb = false;

                // If GetLoginPanel returns null, this line throws. The empty catch absorbs the
                // exception and control falls through to collapsing the border.
                List<ToWebSiteItem> toWebSiteList = _toWebDialog.GetLoginPanel().ItemsSource as List<ToWebSiteItem>;

                if (toWebSiteList != null)
                {
                    foreach (var item in toWebSiteList)
                    {
                        // One logged-in site is enough to keep the border, so the scan stops at
                        // the first match.
                        if (item.State == ToWebSiteItem.StateMode.Login)
                        {
                            needShowToweb = true;
                            break;
                        }
                    }
                }

                if (needShowToweb)
                {
                    return;
                }

            }
            catch
            {

            }

            if (!IsToWebDragOver)
            {
                ui_bdrToWeb.Visibility = Visibility.Collapsed;
            }

            ui_bdrToWeb.Visibility = Visibility.Collapsed;
        }

        private void imgAdd_Drop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Finds the site through the Tag set in SetToWebPanel and plays its hover animation while
        /// a drag is over its logo. A logo whose Tag is not a ToWebSiteItem is ignored.
        /// </summary>
        private void imgAdd_DragEnter(object sender, DragEventArgs e)
        {
            System.Windows.Controls.Image image = sender as System.Windows.Controls.Image;
            ToWebSiteItem item = image.Tag as ToWebSiteItem;
            if (item != null)
                item.AnimateMouseEnter();

        }

        /// <summary>
        /// Reverses the hover animation of the tagged site when the drag leaves its logo.
        /// </summary>
        private void imgAdd_DragLeave(object sender, DragEventArgs e)
        {
            System.Windows.Controls.Image image = sender as System.Windows.Controls.Image;
            ToWebSiteItem item = image.Tag as ToWebSiteItem;
            if (item != null)
                item.AnimateMouseLeave();
        }

        private void imgAdd_DragOver(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Any change to the login list, whether an add, a remove or a reset, rebuilds the panel
        /// from scratch. The logo column is cleared here and the status column inside
        /// SetToWebPanel, which avoids duplicate logos.
        /// </summary>
        private void ItemContainerGenerator_ItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            ListBox lstToWebLoginPanel = _toWebDialog.GetLoginPanel();

            ui_stpToWebIconList.Children.Clear();
            SetToWebPanel();
        }

        #region ToWeb

        private void SetTowebVisibility(bool isVisible)
        {
        }

        /// <summary>
        /// If the dialog closes while an upload is still running, the progress bar goes back to
        /// zero.
        /// </summary>
        private void ToWebFrameClose()
        {
            if (_toWebDialog.IsUploading)
            {
                ui_pgbToWebUploadProcessing.Value = 0;
            }
        }

        /// <summary>
        /// Clearing _isAutoPopup stops a later TowebFramDragLeave from trying to hide the frame
        /// again.
        /// </summary>
        private void ToWebFrame_Closed(object sender, EventArgs e)
        {
            _isAutoPopup = false;
            SetTowebVisibility(false);
        }

        /// <summary>
        /// Copies the dialog's percentage straight into the progress bar. Only a value exactly
        /// equal to 100 counts as complete and hides the frame, and the bar keeps that final value.
        /// </summary>
        private void _toWebDialog_ToWebProgress(object sender, double percent)
        {

            ui_pgbToWebUploadProcessing.Value = percent;
            if (percent == 100)
            {
                SetTowebVisibility(false);

            }
        }

        /// <summary>
        /// Passes the hover on to the dialog, which handles its own response.
        /// </summary>
        private void BtnToWeb_MouseEnter(object sender, MouseEventArgs e)
        {
            _toWebDialog.TowebMouseEnter();
        }

        private void BtnToWeb_MouseLeave(object sender, MouseEventArgs e)
        {
            bool isUploading = _toWebDialog.IsUploading;
        }

        /// <summary>
        /// Inspects the drag payload only when none of these formats is present: file drop,
        /// VideoManager, PhotoManager, UnicodeText or VideoPlayer. Within that case, an ImageViewer
        /// payload returns at once, and a ListFormat payload's items are scanned until the first
        /// entry that is not a directory file-system object.
        /// </summary>
        private void BtnToWeb_DragOver(object sender, DragEventArgs e)
        {

            if (!e.Data.GetDataPresent(DataFormats.FileDrop) && !e.Data.GetDataPresent("VideoManager") && !e.Data.GetDataPresent("PhotoManager") && !e.Data.GetDataPresent("UnicodeText") && !e.Data.GetDataPresent("VideoPlayer"))
            {
                if (e.Data.GetDataPresent("ImageViewer"))
                {
                    return;
                }

                if (e.Data.GetDataPresent("ListFormat"))
                {
                    DraggedData data = e.Data.GetData("ListFormat") as DraggedData;

                    if (data != null && data.Data is IList)
                    {
                        var fileList = (IList)data.Data;

                        foreach (var file in fileList)
                        {
                            var fileSystemObject = file as IFileSystemObject_;

                            if (fileSystemObject == null || !fileSystemObject.FileInfo.IsDirectory)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hides the frame only if it was opened automatically and no upload is running, then
        /// clears the flag so this happens once for each auto-popup.
        /// </summary>
        private void TowebFramDragLeave(object sender, DragEventArgs e)
        {
            if (_isAutoPopup && !_toWebDialog.IsUploading)
            {
                SetTowebVisibility(false);
                _isAutoPopup = false;
            }
        }
        #endregion

        #endregion



        #region IManageSubFrame 냥묘

        #region [Void] 慤숭寧땍돨角綠쒔엇땐홨苟쯤
        /// <summary>
        /// The selected sub-frame gets the key first. F1 with no modifier keys, if the sub-frame
        /// has not handled it, opens help using the first two characters of the language culture
        /// (for example "en-US" gives "en") and the registry region.
        /// </summary>
        public void OnPreviewKeyDown(object obj, KeyEventArgs args)
        {
            if (SelectedSubFrame != null)
            {
                SelectedSubFrame.CallSubFrameKeyDown(this, args);
            }

            if (!args.Handled && Keyboard.Modifiers == ModifierKeys.None)
            {
                if (args.Key == Key.F1)
                {
                    string lang = RegistryManager.LanguageCulture.Substring(0, 2);
                    string reg = RegistryManager.Region;
                    PopupHelp(lang, reg, String.Empty);
                }
            }

        }
        #endregion

        #region [Void] 渡학뻣攣瞳꿨왯綠쒔엇땐홨苟쯤
        public void OnPlaybackMusic(object obj, RoutedEventArgs args)
        {
        }
        #endregion

        #endregion



        private void ui_btnDeviceTest_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Handles items dropped on the My Computer button. A payload holding XmlElement store
        /// items is summarized and handed to DeviceDropCompleted. Otherwise the device and local
        /// files in it become the source list of a DeviceUpload widget event. Any drop ends the
        /// drag-focus state first.
        /// </summary>
        private void ui_btnMyComputer_OnDropFiles(object sender, DragEventArgs e)
        {
            IsDragFocused = false;

            // Only these internal drag formats are handled, so a plain FileDrop from outside the
            // application does nothing here.
            if (e.Data.GetDataPresent("ListFormat") || e.Data.GetDataPresent("MusicManager") || e.Data.GetDataPresent("PhotoManager") || e.Data.GetDataPresent("VideoManager") || e.Data.GetDataPresent("MusicPlayer") || e.Data.GetDataPresent("VideoPlayer") || e.Data.GetDataPresent("VideoViewArea") || e.Data.GetDataPresent("ImageViewer"))
            {
                // Takes the payload from the first format, in this fixed order, that yields a
                // DraggedData. ListFormat is read with format conversion allowed.
                DraggedData data = e.Data.GetData("ListFormat", true) as DraggedData;

                if (data == null)
                {
                    data = e.Data.GetData("MusicManager") as DraggedData;
                    if (data == null)
                    {
                        data = e.Data.GetData("PhotoManager") as DraggedData;
                        if (data == null)
                        {
                            data = e.Data.GetData("VideoManager") as DraggedData;
                            if (data == null)
                            {
                                data = e.Data.GetData("MusicPlayer") as DraggedData;
                                if (data == null)
                                {
                                    data = e.Data.GetData("VideoPlayer") as DraggedData;
                                    if (data == null)
                                    {
                                        data = e.Data.GetData("VideoViewArea") as DraggedData;
                                        if (data == null)
                                        {
                                            data = e.Data.GetData("ImageViewer") as DraggedData;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Running results for the drop: contentlist gathers store item IDs, album sums
                // album song counts, and fromtype, nodetype, path and drmType come from the first
                // item's page XML.
                IList iList = data.Data as IList;
                int fileLength = 0;
                bool isStoreItem = false;
                string fromtype = string.Empty;
                string nodetype = string.Empty;
                string path = string.Empty;
                string drmType = string.Empty;
                List<string> contentlist = null;
                int album = 0;

                if (iList != null)
                {
                    contentlist = new List<string>();

                    fileLength = iList.Count;
                    IFile_[] multiFiles = new IFile_[fileLength];
					for (int i = 0; i < fileLength; i++)
					{
                        // Only items dragged from a ContentPresenter or a Border are inspected. A
                        // Border's ToString gives its full type name, which is why the string
                        // comparison matches it.
                        if ((data.Element is ContentPresenter || data.Element.ToString() == "System.Windows.Controls.Border"))
                        {
                            multiFiles[i] = iList[i] as IFile_;
                            // Store items arrive as XmlElement nodes, and one such node is enough
                            // to make the whole drop a store drop.
                            var fileItem = iList[i] as XmlElement;
                            if (fileItem != null)
                            {
                                isStoreItem = true;
                                // Page metadata is read only once, from the first item's
                                // grandparent, and applies to the whole drop. If the first item is
                                // not an XmlElement, the metadata stays empty.
                                if (i == 0)
                                {

                                    // The grandparent's OuterXml is parsed into a separate
                                    // XmlDocument so that its children can be walked as the root
                                    // element's children.
                                    string parentNode = fileItem.ParentNode.ParentNode.OuterXml;

                                    XmlDocument xmlParentNode = new XmlDocument();
                                    xmlParentNode.LoadXml(parentNode);

                                    var rootElement = xmlParentNode.DocumentElement;

                                    if (rootElement != null)
                                    {
                                        var pageInfo = rootElement.ChildNodes.GetEnumerator();
                                        bool check = false;

                                        while (pageInfo.MoveNext())
                                        {
                                            XmlNode node = pageInfo.Current as XmlNode;

                                            // Any PageInfo child sets path to Normal and marks it
                                            // as found, and the next block then refines path from
                                            // that node's first attribute. With no PageInfo, path
                                            // falls back to Normal after the loop.
                                            if (node.Name == "PageInfo")
                                            {
                                                path = "Normal";
                                                check = true;
                                            }


                                            if (node.Name == "PageInfo")
                                            {
                                                // NormalPage gives Normal and CartPage gives
                                                // CartDownload. SaveboxPage gives Savebox, with
                                                // drmType taken from the first child's text: D gives
                                                // DrmPermanent, N gives NonDrm, and M or V gives
                                                // MultiMedia. U resets path to Normal and leaves
                                                // drmType empty. Any other page value keeps Normal.
                                                if (node.Attributes[0].Value == "NormalPage")
                                                {
                                                    path = "Normal";
                                                }
                                                else if (node.Attributes[0].Value == "CartPage")
                                                {
                                                    path = "CartDownload";
                                                }
                                                else if (node.Attributes[0].Value == "SaveboxPage")
                                                {
                                                    path = "Savebox";
                                                    string saveboxType = node.FirstChild.InnerText;

                                                    if (saveboxType == "D")
                                                    {
                                                        drmType = "DrmPermanent";
                                                    }
                                                    else if (saveboxType == "N")
                                                    {
                                                        drmType = "NonDrm";
                                                    }
                                                    else if (saveboxType == "U")
                                                    {
                                                        path = "Normal";
                                                    }
                                                    else if (saveboxType == "M")
                                                    {
                                                        drmType = "MultiMedia";
                                                    }
                                                    else if (saveboxType == "V")
                                                    {
                                                        drmType = "MultiMedia";
                                                    }
                                                }
                                            }
                                            else if (node.Name == "Content")
                                            {
                                                // The first attribute is parsed as an integer
                                                // content type, and int.Parse throws on text that is
                                                // not numeric. Types 1, 2 and 5 give Music, with
                                                // fromtype Album, Normal and RecommendAlbum in that
                                                // order. Type 3 gives MusicVideo, 4 Video, 9
                                                // Audiobook, 10 Lecture and 11 Game. Other values
                                                // leave nodetype unchanged and set fromtype to
                                                // Normal. If there are several Content nodes, the
                                                // last one wins.
                                                var contentType = int.Parse(node.Attributes[0].Value);
                                                fromtype = "Normal";
                                                if (contentType == 1 ||
                                                    contentType == 2 ||
                                                    contentType == 5)
                                                {
                                                    nodetype = "Music";
                                                    if (contentType == 1)
                                                    {
                                                        fromtype = "Album";
                                                    }
                                                    else if (contentType == 5)
                                                    {
                                                        fromtype = "RecommendAlbum";
                                                    }
                                                }
                                                else if (contentType == 3)
                                                {
                                                    nodetype = "MusicVideo";
                                                }
                                                else if (contentType == 4)
                                                {
                                                    nodetype = "Video";
                                                }
                                                else if (contentType == 9)
                                                {
                                                    nodetype = "Audiobook";
                                                }
                                                else if (contentType == 10)
                                                {
                                                    nodetype = "Lecture";
                                                }
                                                else if (contentType == 11)
                                                {
                                                    nodetype = "Game";
                                                }
                                            }
                                        }

                                        if (!check)
                                        {
                                            path = "Normal";
                                        }
                                    }
                                }

                                // Each store item adds its ID according to its element name. Album
                                // and RecommendAlbum also add AlbumSongCount to album, so albums
                                // of 10 and 12 songs give 22. Elements with any other name add
                                // nothing.
                                if (fileItem.Name == "Song")
                                {
                                    string songId = fileItem.SelectSingleNode("SongUid").InnerText;
                                    contentlist.Add(songId);
                                }
                                else if (fileItem.Name == "Album" || fileItem.Name == "RecommendAlbum")
                                {
                                    string albumId = fileItem.SelectSingleNode("AlbumUid").InnerText;
                                    contentlist.Add(albumId);

                                    string albumSongCount = fileItem.SelectSingleNode("AlbumSongCount").InnerText;
                                    album += int.Parse(albumSongCount);
                                }
                                else if (fileItem.Name == "MusicVideo")
                                {
                                    string mvId = fileItem.SelectSingleNode("MusicVideoUid").InnerText;
                                    contentlist.Add(mvId);
                                }
                                else if (fileItem.Name == "Movie")
                                {
                                    string movieId = fileItem.SelectSingleNode("MovieUid").InnerText;
                                    contentlist.Add(movieId);
                                }
                            }
                        }
					}
                }
            

                // Store drops are queued on the application dispatcher at Normal priority, so
                // DeviceDropCompleted runs after this handler returns, with the IDs and metadata
                // gathered above.
                if (isStoreItem)
                {
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DeviceDropDelegate(this.DeviceDropCompleted), sender, contentlist, fromtype, nodetype, path, drmType, album);
                    return;
                }
                else
                {
                    // A drop that is not from the store and has no list payload ends here without
                    // a message.
                    if (iList == null)
                    {
                        return;
                    }

                    IFileSystemObject_[] sourceFiles;
                    int skipfilecount = 0;
                    int ttt = 0;

                    // The first pass counts the items that are neither DeviceFile_ nor LocalFile_,
                    // so the source array can be sized exactly. For example, 5 items with 2 of
                    // other types give an array of 3.
                    for (int i = 0; i < iList.Count; i++)
                    {
                        DeviceFile_ aa = iList[i] as DeviceFile_;

                        if (aa == null)
                        {
                            LocalFile_ bb = iList[i] as LocalFile_;
                            if (bb == null)
                            {
                                skipfilecount++;
                            }
                        }
                    }

                    if (iList.Count - skipfilecount > 0)
                    {
                        sourceFiles = new IFileSystemObject_[iList.Count - skipfilecount];

                        int deviceID = 0;
                        // The second pass copies device and local files in their original order,
                        // and ttt is the next free slot. deviceID ends up from the last file
                        // copied: a device file gives its connection ID and a local file gives 0.
                        // So [device 7, local] gives 0, while [local, device 7] gives 7.
                        for (int i = 0; i < iList.Count; i++)
                        {
                            DeviceFile_ cc = iList[i] as DeviceFile_;
                            LocalFile_ dd = iList[i] as LocalFile_;
                            if (cc != null || dd != null)
                            {
                                if (cc != null)
                                {
                                    deviceID = cc.Connection.DeviceConnectionID;
                                }
                                else
                                {
                                    deviceID = 0;
                                }
                                sourceFiles[ttt] = iList[i] as IFileSystemObject_;
                                ttt++;
                            }
                        }

                        if (ttt > 0)
                        {
                            // The upload request goes to the DeviceUploader destination, with the
                            // target device taken from the loop above and the collected files as
                            // its source.
                            DeviceUploadEventArgs eventargs = new DeviceUploadEventArgs();
                            eventargs.Destination = WidgetEventDestination.DeviceUploader;
                            eventargs.EventName = WidgetEventName.DeviceUpload;
                            eventargs.targetDeviceID = deviceID;
                            eventargs.senderDeviceID = -100;
                            eventargs.sourceFiles = sourceFiles;
                            WidgetEventAgent.CallEvent(this, eventargs);
                            return;
                        }
                    }
                    else
                    {
                        // Shown when the list holds no device or local file at all, so nothing can
                        // be uploaded.
                        CalleVex.UI.Events.WidgetEventAgent.MessageBoxPopup(null, CalleVex.Common.Resources.Res.DTR_NOT_SUPPORT_FILES);
                    }
                }
            }
        }
    }
}
